using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using LitJson;

public class NetWorkRequest : MonoBehaviour
{
	/// <summary>
	/// 将URL中的地址换成自己所需网址，此为手机端请求数据接口
	/// </summary>
	public string url = "http://story-server.example/v2/kira/story/find/all";
	void Start ()
	{		
		StartCoroutine(GetData());

	}
	/// <summary>
	/// Polls once per frame until the request completes. The body is then written as UTF-8 to
	/// DialogueTalk.json under dataPath, overwriting any earlier file; a failed request is logged
	/// and leaves that file as it was.
	/// </summary>
	IEnumerator GetData ()
	{

		WWW www = new WWW(this.url);
		while (!www.isDone){
			yield return 0;
		}
		if (!string.IsNullOrEmpty(www.error)){
			Debug.Log(www.error);
			www.Dispose();
			yield break;
		}
		string tempdata = www.text;
		www.Dispose();
		LitJson.JsonData data = tempdata;
		File.WriteAllText(
			Application.dataPath + "/DialogueTalk.json",
			data.ToString(),
			Encoding.UTF8
		);
	}
}
