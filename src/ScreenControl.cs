/*
 * Keeps its object at the depth it had at start and reports contact with four tagged border
 * triggers. Update writes the starting z back whenever it changes. Entering a LeftBorder,
 * RightBorder, UpBorder or DownBorder trigger sets the matching static flag and stops the main
 * camera's Rigidbody, and leaving that trigger clears the flag.
 */
using UnityEngine;

public class ScreenControl : MonoBehaviour {
       
    public GameObject mainCam;//定义主摄像机
    /// <summary>
    /// Static, so the flags are shared by every instance and can be read without a reference to
    /// one. The latest enter or exit event for a border sets its value.
    /// </summary>
    public static bool isHitLeftBorder = false;//判断是否碰到左边的墙
    public static bool isHitRightBorder = false;//判断是否碰到右边的墙
    public static bool isHitUpBorder = false;//判断是否碰到上面的墙
    public static bool isHitDownBorder = false;//判断是否碰到底下的墙
    private float zValue;//定义该物体在Z轴上的值
         
    // Use this for initialization
    void Start () {
        zValue = transform.position.z;//取得物体在Z轴上的值
    }
       
    // Update is called once per frame
    void Update () {
        if (transform.position.z != zValue)//判断每个周期物体的Z值有没有发生变化，如果发生了变化则重新赋值到Z轴
        {
            transform.position = new Vector3(transform.position.x, transform.position.y,zValue);//重新赋值运动着的物体
        }
    }
       
    /// <summary>
    /// Unity calls these only when one of the two colliders is a trigger and at least one side has
    /// a Rigidbody. Tags are compared exactly.
    /// </summary>
    void OnTriggerEnter(Collider coll)//碰撞进入时发生的事件
    {
        if (coll.gameObject.tag == "LeftBorder")//挂载此脚本的是Tag为左边墙时触发
        {
            isHitLeftBorder = true;//设置是否碰到左边墙的值为真
            // mainCam must carry a Rigidbody, or GetComponent returns null and this line throws.
            // Exiting the trigger does not restore the velocity.
            mainCam.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);//设置运动速度归零
        }
        else if (coll.gameObject.tag == "RightBorder")//挂载此脚本的是Tag为右边墙时触发
        {
            isHitRightBorder = true;//设置是否碰到右边墙的值为真
            mainCam.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);//设置运动速度归零
        }
        else if (coll.gameObject.tag == "UpBorder")//挂载此脚本的是Tag为上边墙时触发
        {
            isHitUpBorder = true;//设置是否碰到上边墙的值为真
            mainCam.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);//设置运动速度归零
        }
        else if (coll.gameObject.tag == "DownBorder")//挂载此脚本的是Tag为底边墙时触发
        {
            isHitDownBorder = true;//设置是否碰到底边墙的值为真
            mainCam.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);//设置运动速度归零
        }
    }
       
    void OnTriggerExit(Collider coll)//碰撞离开时发生的事件
    {
        if (coll.gameObject.tag == "LeftBorder")//挂载此脚本的是Tag为左边墙时触发
        {
            isHitLeftBorder = false;//设置是否碰到左边墙的值为假
        }
        else if (coll.gameObject.tag == "RightBorder")//挂载此脚本的是Tag为右边墙时触发
        {
            isHitRightBorder = false;//设置是否碰到右边墙的值为假
        }
        else if (coll.gameObject.tag == "UpBorder")//挂载此脚本的是Tag为上边墙时触发
        {
            isHitUpBorder = false;//设置是否碰到上边墙的值为假
        }
        else if (coll.gameObject.tag == "DownBorder")//挂载此脚本的是Tag为底边墙时触发
        {
            isHitDownBorder = false;//设置是否碰到底边墙的值为假
        }
    }
}
