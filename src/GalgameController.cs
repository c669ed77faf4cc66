/*
 * Runs a visual-novel scene from an XML screenplay. Entries under the screenplay element whose id
 * is "1" become Task steps in a fixed 20-slot array. Each frame, Update moves to the next slot
 * once the current task is marked finished. TriggerTask then applies that step: name and chat
 * text, the right portrait's enter or exit animation, CG objects, option buttons, or hiding the
 * whole UI. Chat and option steps stay unfinished until a button click finishes them. On Android
 * the screenplay is loaded by a coroutine; on other platforms Start loads it directly.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using UnityEngine.UI;

public class GalgameController: MonoBehaviour
{
	// Chat control here
	[SerializeField]
	public Text nameText;
	[SerializeField]
	public Text chatText;
	public GameObject[] CG_Objs;
	int numOfCGObj;
	public GameObject UI_parent;

	// Option UI
	public GameObject UI_Option1;
	public GameObject UI_Option2;
	public Text option1Text;
	public Text option2Text;

	// some UI pulldown data
	public GameObject convUI;
	public GameObject nameUI;
	const int shownConv_Y = - 250;
	const int hiddenConv_Y = - 430;
	const int shownName_Y = - 170;
	const int hiddenName_Y = - 350;
	const int SPEED_OF_UI = 5;

	// skip UI
	public GameObject skipUI;
	// go on UI
	public GameObject talkOverUI;
	// BG object
	public GameObject BG;

	// CG, PROP
	public GameObject propObj;
	public Sprite[] propSprites;
	int numOfPropSprites;

	// TACHIE
	public GameObject rightTachie;
	public GameObject leftTachie;

	/// <summary>
	/// One screenplay step. currState starts as
	/// GalgameGlobal.TASK_STT_NOT_STARTED. arg1, arg2 and selectionNode are filled only by the
	/// option constructor.
	/// </summary>
	public class Task
	{
		public Task()
		{
			currState = GalgameGlobal.TASK_STT_NOT_STARTED;
			behaviorIndex = 0;
			argument = string.Empty;
		} 
		/// <summary>
		/// Used for every behaviour except option. The argument holds the text to show, a CG index
		/// as a string, or a character label, depending on how TriggerTask reads it.
		/// </summary>
		public Task(int behavior, string msg)
		{
			currState = GalgameGlobal.TASK_STT_NOT_STARTED;
			behaviorIndex = behavior;
			argument = msg;
		} 

		/// <summary>
		/// The argument is left empty here, so only the option branch of TriggerTask, which reads
		/// arg1 and arg2, suits tasks built this way.
		/// </summary>
		public Task(int behavior, string msg1, string msg2, int node){
			currState = GalgameGlobal.TASK_STT_NOT_STARTED;
			behaviorIndex = behavior;
			argument = string.Empty;
			arg1 = msg1;
			arg2 = msg2;
			selectionNode = node;
		}
		public int currState;
		public int behaviorIndex;
		public string argument;
		public string arg1;
		public string arg2;
		public int selectionNode;
	}
	/// <summary>
	/// Holds 20 steps in screenplay order. The loaders write at taskCount with no bounds check, so
	/// a 21st recognised entry throws IndexOutOfRangeException. Slots past the last loaded task
	/// stay null.
	/// </summary>
	Task[] listOfTasks = new Task[20];
	/// <summary>
	/// Next free slot, shared by ParseXml and LoadScreenplay. A second load appends after the first
	/// instead of replacing it.
	/// </summary>
	int taskCount = 0;
	/// <summary>
	/// Index of the step on screen. OnClick and Update both read it.
	/// </summary>
	int currTask = 0;

	/// <summary>
	/// Applies one step to the scene. Name, enter, exit, CG and end steps mark themselves finished
	/// at once. Chat and option steps are left unfinished, so Update waits on them.
	/// </summary>
	void TriggerTask(Task task)
	{
		if (null == task) {
			return;
		}
		switch (task.behaviorIndex) {
		case GalgameGlobal.TASK_BHV_ENTER:
			EnterCharacter (task.argument);
			SetTaskState (task, GalgameGlobal.TASK_STT_FINISHED);	// no need to wait
			break;
		// Only OnClick on the conversation button finishes a chat step, so the dialogue line stays
		// up until the player clicks.
		case GalgameGlobal.TASK_BHV_CHAT:
			chatText.text = task.argument;
			break;
		case GalgameGlobal.TASK_BHV_CG_SHOW:
			// int.Parse throws FormatException if the argument is not a whole number. For example,
			// "2" activates CG_Objs[2].
			ShowCG (int.Parse(task.argument));
			SetTaskState (task, GalgameGlobal.TASK_STT_FINISHED);
			break;
		case GalgameGlobal.TASK_BHV_CG_HIDE:
			HideAllCG ();
			SetTaskState (task, GalgameGlobal.TASK_STT_FINISHED);
			break;
		// Deactivates UI_parent. The step after an end step is still triggered by Update.
		case GalgameGlobal.TASK_BHV_END:
			HideAllUI ();
			SetTaskState (task, GalgameGlobal.TASK_STT_FINISHED);
			break;
		case GalgameGlobal.TASK_BHV_NAME:
			nameText.text = task.argument;
			SetTaskState (task, GalgameGlobal.TASK_STT_FINISHED); 	// no need to wait for name showing
			break;
		case GalgameGlobal.TASK_BHV_EXIT:
			ExitCharacter (task.argument);
			SetTaskState (task, GalgameGlobal.TASK_STT_FINISHED);	// no need to wait
			break;
		// The BG renderer is greyed and both option captions are shown. ChooseOption finishes this
		// step.
		case GalgameGlobal.TASK_BHV_OPTION:
			DarkenBG ();
			ShowOptionsUI ();
			option1Text.text = task.arg1;
			option2Text.text = task.arg2;
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// No null check here; Update tests the slot for null before calling.
	/// </summary>
	int GetTaskState(Task task)
	{
		return task.currState;
	}
	/// <summary>
	/// Null tasks are ignored. This lets Update advance onto an empty slot without throwing.
	/// </summary>
	void SetTaskState(Task task, int state)
	{
		if (null != task) {
			task.currState = state;
		}
	}

	bool isDEBUG = true;
	/// <summary>
	/// Logs msg with a fixed prefix, and only while isDEBUG is true.
	/// </summary>
	void DratetraDebug(string msg)
	{
		if (isDEBUG) {
			Debug.Log ("Dratetra: " + msg);
		}
	}
	void Start()
	{
		// Option buttons, conversation, name, skip and continue widgets are laid out before
		// anything is shown.
		ResetUISize ();
		if (Application.platform == RuntimePlatform.Android) {
			StartCoroutine (GetXML ());
		} else {
			LoadScreenplay ("Screenplay.xml");
		}
		System.Collections.Generic.List<string> buttonNameList = new System.Collections.Generic.List<string> ();
		buttonNameList.Add ("name");
		buttonNameList.Add ("conversation");
		buttonNameList.Add ("option1");
		buttonNameList.Add ("option2");

		foreach (string btnName in buttonNameList) {				
			// GameObject.Find only returns active objects. The option buttons must therefore get
			// their listeners here, before HideOptionsUI deactivates them further down.
			GameObject btnObj = GameObject.Find (btnName);
			if (null != btnObj) {
				// should add a button object in the scene, and add a Button component to it with the script by defult.
				Button btnObjCtrl = btnObj.GetComponent<Button> ();
				// btnObj is declared inside the loop body, so each listener captures its own
				// button. A found object without a Button component throws here.
				btnObjCtrl.onClick.AddListener (() => {
					OnClick (btnObj);
				});
			}
		}
		// The CG count is cached once. Show, hide and query methods loop and bounds-check against
		// numOfCGObj, not CG_Objs.Length.
		if (null != CG_Objs) {
			numOfCGObj = CG_Objs.Length;
		} else {
			numOfCGObj = 0;
		}
		// HideAllCG also activates the right portrait, so the scene starts with the portrait
		// active.
		HideAllCG ();
		HideProp ();
		if (null != propSprites) {
			numOfPropSprites = propSprites.Length;
		} else {
			numOfPropSprites = 0;
		}
		HideOptionsUI ();
		// Update only triggers a task after advancing past a finished one, so the first slot is
		// triggered here. Its state stays not-started. On Android the slot is still empty at this
		// point and GetXML triggers it instead.
		TriggerTask (listOfTasks [currTask]);
	}
	/// <summary>
	/// At most one task is advanced per frame, so a run of instant steps such as name, enter and CG
	/// takes one frame each. The task in the last slot has none after it to advance to.
	/// </summary>
	void Update()
	{
		// The bound keeps currTask + 1 inside the array. Example: with 3 loaded tasks, finishing
		// slot 2 moves currTask to the null slot 3. There SetTaskState and TriggerTask both return
		// at once, and the null test stops any further advance.
		if (currTask + 1 < listOfTasks.Length && null != listOfTasks [currTask]) {
			if (GalgameGlobal.TASK_STT_FINISHED == GetTaskState (listOfTasks [currTask])) {
				currTask++;
				// The state is set to running before triggering. Instant behaviours overwrite it
				// with finished inside TriggerTask, so the next frame advances again.
				SetTaskState (listOfTasks [currTask], GalgameGlobal.TASK_STT_RUNNING);
				TriggerTask (listOfTasks [currTask]);
			}
		}
	}
	/// <summary>
	/// Sizes and positions are fractions of the screen in pixels, using integer division. Example
	/// at 1920×1080: each option is 640×72, option 2 sits at y 108, and the name box is 480×54 at
	/// (-480, -270).
	/// </summary>
	void ResetUISize ()
	{
		int width = Screen.width;
		int height = Screen.height;

		RectTransform RT = UI_Option1.GetComponent<RectTransform> ();
		RT.localPosition = new Vector3 (0, 0, 0);
		RT.sizeDelta = new Vector2 (width / 3, height / 15);

		RectTransform RT2 = UI_Option2.GetComponent<RectTransform> ();
		RT2.localPosition = new Vector3 (0, height / 10, 0);
		RT2.sizeDelta = new Vector2 (width / 3, height / 15);

		// left - bottom
		RectTransform RTConv = convUI.GetComponent<RectTransform> ();
		// At 1080 pixels high this is -9 × 1080 / 24 = -405; the box is 1600×180 at 1920 wide.
		RTConv.localPosition = new Vector3 (0, -9 * height / 24, 0);
		RTConv.sizeDelta = new Vector2 (5 * width / 6, height / 6);

		// name - top left
		RectTransform RTName = nameUI.GetComponent<RectTransform> ();
		RTName.localPosition = new Vector3 (-width / 4, -height / 4, 0);
		RTName.sizeDelta = new Vector2 (width / 4, height / 20);

		// skip - right - top
		RectTransform RTSkip = skipUI.GetComponent<RectTransform> ();
		RTSkip.localPosition = new Vector3 (width / 4, height / 2.5f, 0);
		RTSkip.sizeDelta = new Vector2 (width / 3.5f, height / 15);

		RectTransform RTNext = talkOverUI.GetComponent<RectTransform> ();
		// The two-argument Vector3 sets z to 0.
		RTNext.localPosition = new Vector3 (width / 3, - height / 15);
		RTNext.sizeDelta = new Vector2 (height / 60, height / 60);
	}
	/// <summary>
	/// Moves the conversation and name boxes down by SPEED_OF_UI per call, so it must be called
	/// once per frame to animate. Only the conversation box's y is tested. When it reaches
	/// hiddenConv_Y, both boxes snap to their hidden heights. From -250 this takes 180 / 5 = 36
	/// calls.
	/// </summary>
	void PullDownConversationUI()
	{
		if (null != convUI && null != nameUI) {
			RectTransform RTConv = convUI.GetComponent<RectTransform> ();
			RectTransform RTName = nameUI.GetComponent<RectTransform> ();
			if (RTConv.localPosition.y > hiddenConv_Y) {
				RTConv.localPosition -= new Vector3 (0, SPEED_OF_UI, 0);
				RTName.localPosition -= new Vector3 (0, SPEED_OF_UI, 0);
			} else {
				RTConv.localPosition = new Vector3 (RTConv.localPosition.x, hiddenConv_Y, 0);
				RTName.localPosition = new Vector3 (RTName.localPosition.x, hiddenName_Y, 0);
			}
		}
	}

	/// <summary>
	/// The mirror of PullDownConversationUI: it steps both boxes up until the conversation box
	/// reaches shownConv_Y, then snaps both to the shown heights.
	/// </summary>
	void PullUpConversationUI()
	{
		if (null != convUI && null != nameUI) {
			RectTransform RTConv = convUI.GetComponent<RectTransform> ();
			RectTransform RTName = nameUI.GetComponent<RectTransform> ();
			if (RTConv.localPosition.y < shownConv_Y) {
				RTConv.localPosition += new Vector3 (0, SPEED_OF_UI, 0);
				RTName.localPosition += new Vector3 (0, SPEED_OF_UI, 0);
			} else {
				RTConv.localPosition = new Vector3 (RTConv.localPosition.x, shownConv_Y, 0);
				RTName.localPosition = new Vector3 (RTName.localPosition.x, shownName_Y, 0);
			}
		}
	}
	/// <summary>
	/// Buttons are told apart by GameObject name, which must match the GalgameGlobal button strings
	/// registered in Start.
	/// </summary>
	public void OnClick(GameObject sender)
	{
		switch (sender.name) {
		case GalgameGlobal.BUTTON_NAME:
			break;
		case GalgameGlobal.BUTTON_CHAT:
			// Clicks during any non-chat step are ignored, so a click cannot skip an animation or
			// a choice.
			if (null != listOfTasks [currTask] && GalgameGlobal.TASK_BHV_CHAT == listOfTasks [currTask].behaviorIndex) {
				SetTaskState (listOfTasks [currTask], GalgameGlobal.TASK_STT_FINISHED);
			}
			break;
		case GalgameGlobal.BUTTON_OPTION_1:
			// The option buttons are made visible only by the option branch of TriggerTask and are
			// hidden again by ChooseOption, so the current task is the pending option. Option 1
			// passes index 0 and option 2 passes index 1.
			ChooseOption (listOfTasks [currTask].selectionNode, 0, listOfTasks [currTask]);
			break;
		case GalgameGlobal.BUTTON_OPTION_2:
			ChooseOption (listOfTasks [currTask].selectionNode, 1, listOfTasks [currTask]);
			break;
		default:
			break;
		}
	}

	void ShowBG()
	{
		BG.SetActive (true);
	}
	void HideBG()
	{
		BG.SetActive (false);
	}
	/// <summary>
	/// Reading Renderer.material gives this renderer its own material instance. The shader is
	/// replaced with Diffuse and its colour set to half grey to dim the background behind the
	/// choices.
	/// </summary>
	void DarkenBG()
	{
		Renderer bgRenderer = BG.GetComponent<Renderer> ();
		bgRenderer.material.shader = Shader.Find ("Diffuse");
		bgRenderer.material.SetColor ("_Color", new Color(0.5f, 0.5f, 0.5f));
	}
	/// <summary>
	/// Undoes DarkenBG by setting the colour back to white on the same Diffuse shader.
	/// </summary>
	void ResetBGBrightness()
	{
		Renderer bgRenderer = BG.GetComponent<Renderer> ();
		bgRenderer.material.shader = Shader.Find ("Diffuse");
		bgRenderer.material.SetColor ("_Color", new Color(1f, 1f, 1f));
	}
	void ShowUI()
	{
		if (null != UI_parent) {
			UI_parent.SetActive (true);
		}
	}
	void HideAllUI()
	{
		if (null != UI_parent) {
			UI_parent.SetActive (false);
		}
	}
	void ShowOptionsUI()
	{
		if (null != UI_Option1 && null != UI_Option2) {
			UI_Option1.SetActive (true);
			UI_Option2.SetActive (true);
		}
	}

	void HideOptionsUI()
	{
		if (null != UI_Option1 && null != UI_Option2) {
			UI_Option1.SetActive (false);
			UI_Option2.SetActive (false);
		}
	}

	void ChooseOption(int selectionNode, int optionIndex, Task task)
	{
		switch (selectionNode) {
		case GalgameGlobal.PLOT_CHOICE:
		// choose story
			if (optionIndex == 0) {
				// choose 1st story
			} else if (optionIndex == 1) {
				// choose 2nd story
			}
			break;

		default:
			break;
		}
		// Whatever the node and choice, the option task is finished, the buttons are hidden and
		// the background brightness is restored. Update then continues with the next slot.
		SetTaskState (task, GalgameGlobal.TASK_STT_FINISHED);
		HideOptionsUI ();
		ResetBGBrightness ();
	}
		

	/// <summary>
	/// Indices at or above numOfCGObj, and null slots, are ignored. Showing a CG deactivates the
	/// right portrait, and other active CGs stay on.
	/// </summary>
	void ShowCG(int indexOfCG)
	{
		if (null != CG_Objs) {
			if (indexOfCG < numOfCGObj) {
				if (null != CG_Objs [indexOfCG]) {
					CG_Objs [indexOfCG].SetActive (true);
					HideTachie ();
				}
			}
		}
	}

	/// <summary>
	/// activeInHierarchy is also false when a parent is inactive, so a CG under a hidden parent
	/// counts as not playing.
	/// </summary>
	bool IsPlayingCG()
	{
		if (null != CG_Objs) {
			for (int i = 0; i < numOfCGObj; i++) {
				if (null != CG_Objs [i]) {
					if (CG_Objs [i].activeInHierarchy) {
						return true;
					}
				}
			}
			return false;
		} else {
			return false;
		}
	}

	void HideAllCG()
	{
		if (null != CG_Objs) {
			for (int i = 0; i < numOfCGObj; i++) {
				if (null != CG_Objs [i]) {
					if (CG_Objs [i].activeInHierarchy) {
						CG_Objs [i].SetActive (false);
					}
				}
			}
			// The right portrait is activated even when no CG was active, so every CG-hide step
			// makes it visible.
			ShowTachie ();
		}
	}

	void HideCG(int index)
	{
		if (null != CG_Objs) {
			if (index < numOfCGObj) {
				if (null != CG_Objs [index]) {
					CG_Objs [index].SetActive (false);
					ShowTachie ();
				}
			}
		}
	}

	/// <summary>
	/// Only the right portrait is toggled; leftTachie is never changed in this class.
	/// </summary>
	void ShowTachie()
	{
		rightTachie.SetActive (true);
	}
	void HideTachie()
	{
		rightTachie.SetActive (false);
	}

	/// <summary>
	/// Changes the sprite without changing visibility, so ShowProp is still needed. Out-of-range
	/// indices and null sprites leave the current sprite as it is.
	/// </summary>
	void SetProp(int index)
	{
		if (null != propSprites) {
			if (index < numOfPropSprites) {
				if (null != propSprites [index]) {
					SpriteRenderer SR = propObj.GetComponent<SpriteRenderer> ();
					SR.sprite = propSprites [index];
				}
			}
		}
	}
	void ShowProp()
	{
		if (null != propObj) {
			propObj.SetActive (true);
		}
	}

	void HideProp()
	{
		if (null != propObj) {
			propObj.SetActive (false);
		}
	}
		
	/// <summary>
	/// On Android, streaming assets are packed inside the application archive, so the file is
	/// fetched through WWW rather than read from disk.
	/// </summary>
	IEnumerator GetXML()
	{
		string localPath;
		if (Application.platform == RuntimePlatform.Android) {
			localPath = Application.streamingAssetsPath + "/Screenplay.xml";
		} else {
			localPath = Application.dataPath + "/StreamingAssets/Screenplay.xml";
		}
		// ParseXml runs inside the wait loop, after the yield on the request.
		WWW www = new WWW (localPath);
		while (!www.isDone) {
			Debug.Log ("Geting XML");
			yield return www;
			ParseXml (www);
		}
		www.Dispose ();
		// Triggers the first parsed step, because the trigger in Start ran while the list was
		// still empty.
		TriggerTask (listOfTasks [currTask]);
	}

	void ParseXml(WWW www)
	{
		XmlDocument screenplay = new XmlDocument ();
		// A null resolver stops the document from fetching any external resource it refers to.
		screenplay.XmlResolver = null;
		screenplay.LoadXml (www.text);
		XmlNodeList screenplayList;
		screenplayList = screenplay.SelectSingleNode ("screenplay").ChildNodes;
		// Each child is cast to XmlElement. LoadXml here keeps XML comments, which would fail that
		// cast. LoadScreenplay skips comments through IgnoreComments.
		foreach (XmlElement node in screenplayList) {
			if (node.GetAttribute ("id") == "1") {

				foreach (XmlElement index1child in node.ChildNodes) {
					if (index1child.GetAttribute ("type") == "name") {
						Task task = new Task (GalgameGlobal.TASK_BHV_NAME, index1child.InnerText);
						listOfTasks [taskCount] = task;
						taskCount++;
					} else if (index1child.GetAttribute ("type") == "line") {
						Task task = new Task (GalgameGlobal.TASK_BHV_CHAT, index1child.InnerText);
						listOfTasks [taskCount] = task;
						taskCount++;
					} else if (index1child.GetAttribute ("type") == "enter") {
						Task task = new Task (GalgameGlobal.TASK_BHV_ENTER, index1child.InnerText);
						listOfTasks [taskCount] = task;
						taskCount++;
					} else if (index1child.GetAttribute ("type") == "exit") {
						Task task = new Task (GalgameGlobal.TASK_BHV_EXIT, index1child.InnerText);
						listOfTasks [taskCount] = task;
						taskCount++;
					} else if (index1child.GetAttribute ("type") == "option") {
						string op1 = string.Empty;
						string op2 = string.Empty;
						// Without a node child, selectionNode stays 0, which matches no case in
						// ChooseOption. A missing caption stays an empty string.
						int selectionNode = 0;
						foreach (XmlElement child in index1child.ChildNodes) {
							if (child.GetAttribute ("type") == "numOfOptions") {
							} else if (child.GetAttribute ("type") == "Option1") {
								op1 = child.InnerText;
							} else if (child.GetAttribute ("type") == "Option2") {
								op2 = child.InnerText;
							} else if (child.GetAttribute ("type") == "node") {
								selectionNode = int.Parse (child.InnerText);
							}
						}
						Task task = new Task (GalgameGlobal.TASK_BHV_OPTION, op1, op2, selectionNode);
						listOfTasks [taskCount] = task;
						taskCount++;
					} else if (index1child.GetAttribute ("type") == "CGshow") {
						Task task = new Task (GalgameGlobal.TASK_BHV_CG_SHOW, index1child.InnerText);
						listOfTasks [taskCount] = task;
						taskCount++;
					} else if (index1child.GetAttribute ("type") == "CGhide") {
						// The text is stored but TriggerTask ignores the argument for CG-hide and
						// end steps.
						Task task = new Task (GalgameGlobal.TASK_BHV_CG_HIDE, index1child.InnerText);
						listOfTasks [taskCount] = task;
						taskCount++;
					} else if (index1child.GetAttribute ("type") == "end") {
						Task task = new Task (GalgameGlobal.TASK_BHV_END, index1child.InnerText);
						listOfTasks [taskCount] = task;
						taskCount++;
					}
				}
			}
		}
	}

	/// <summary>
	/// Reads the file straight from the streaming assets folder with an XmlReader. It fills
	/// listOfTasks the same way ParseXml does, but it does not trigger the first task itself.
	/// </summary>
	public void LoadScreenplay(string file)
	{
		XmlDocument screenplay = new XmlDocument ();
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.IgnoreComments = true;
		// Example: passing "Screenplay.xml" reads streamingAssetsPath + "/Screenplay.xml".
		string fulfilledFilePath = Application.streamingAssetsPath + "/" + file;
		using (XmlReader reader = XmlReader.Create (fulfilledFilePath, settings)) {
			screenplay.Load (reader);
		}
		XmlNodeList screenplayList;
		screenplayList = screenplay.SelectSingleNode ("screenplay").ChildNodes;
		foreach (XmlElement node in screenplayList) {
			if (node.GetAttribute ("id") == "1") {

				foreach (XmlElement index1child in node.ChildNodes) {
					if (index1child.GetAttribute ("type") == "name") {
						Task task = new Task (GalgameGlobal.TASK_BHV_NAME, index1child.InnerText);
						listOfTasks [taskCount] = task;
						taskCount++;
					} else if (index1child.GetAttribute ("type") == "line") {
						Task task = new Task (GalgameGlobal.TASK_BHV_CHAT, index1child.InnerText);
						listOfTasks [taskCount] = task;
						taskCount++;
					} else if (index1child.GetAttribute ("type") == "enter") {
						Task task = new Task (GalgameGlobal.TASK_BHV_ENTER, index1child.InnerText);
						listOfTasks [taskCount] = task;
						taskCount++;
					} else if (index1child.GetAttribute ("type") == "exit") {
						Task task = new Task (GalgameGlobal.TASK_BHV_EXIT, index1child.InnerText);
						listOfTasks [taskCount] = task;
						taskCount++;
					} else if (index1child.GetAttribute ("type") == "option") {
						int numOfOptions = 0;
						string op1 = string.Empty;
						string op2 = string.Empty;
						int selectionNode = 0;
						foreach (XmlElement child in index1child.ChildNodes) {
							if (child.GetAttribute ("type") == "numOfOptions") {
								numOfOptions = int.Parse (child.InnerText);
							} else if (child.GetAttribute ("type") == "Option1") {
								op1 = child.InnerText;
							} else if (child.GetAttribute ("type") == "Option2") {
								op2 = child.InnerText;
							} else if (child.GetAttribute ("type") == "node") {
								selectionNode = int.Parse (child.InnerText);
							}
						}
						Task task = new Task (GalgameGlobal.TASK_BHV_OPTION, op1, op2, selectionNode);
						listOfTasks [taskCount] = task;
						taskCount++;
					} else if (index1child.GetAttribute ("type") == "CGshow") {
						Task task = new Task (GalgameGlobal.TASK_BHV_CG_SHOW, index1child.InnerText);
						listOfTasks [taskCount] = task;
						taskCount++;
					} else if (index1child.GetAttribute ("type") == "CGhide") {
						Task task = new Task (GalgameGlobal.TASK_BHV_CG_HIDE, index1child.InnerText);
						listOfTasks [taskCount] = task;
						taskCount++;
					} else if (index1child.GetAttribute ("type") == "end") {
						Task task = new Task (GalgameGlobal.TASK_BHV_END, index1child.InnerText);
						listOfTasks [taskCount] = task;
						taskCount++;
					}
				}
			}
		}
	}

	/// <summary>
	/// Drives the TachieModel on rightTachie whatever the character text is. If that component is
	/// missing, nothing happens.
	/// </summary>
	void EnterCharacter(string character)
	{
		TachieModel tm = rightTachie.GetComponent<TachieModel> ();
		if (null != tm) {
			tm.StartEntering ();
		}
	}

	/// <summary>
	/// Any entrance still running is cut short; the exit starts from wherever the portrait stands.
	/// </summary>
	void ExitCharacter(string character)
	{
		TachieModel tm = rightTachie.GetComponent<TachieModel> ();
		if (null != tm) {
			tm.StartExiting ();
		}
	}
}
