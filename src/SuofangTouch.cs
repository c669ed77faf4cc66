/*
 * Drags and scales its object straight from Unity touch input. With one finger, each moved frame
 * translates the object by the finger's screen delta times deltaTime. With two or more fingers,
 * the change in distance between the first two since the previous frame grows or shrinks the local
 * scale.
 */
using UnityEngine;
 
 
public class SuofangTouch : MonoBehaviour
{
    float distance = 0;
 
    float lastDist = 0;
    float curDist = 0;

    private Vector2 m_ScreenPos = new Vector2();
    private int t = 0;

    #region 放大代码 手指触摸
 
    void Start()
    {
        //告诉Unity要启用多点触摸
        Input.multiTouchEnabled = true;

    }
 
    void Update()
    {
        if (Input.touchCount < 2)
        {
            t = 0;
        }
        if (Input.touchCount <= 0)
        {
            return;
        }
        //拖拽
        if (Input.touchCount == 1)
        {
            if (Input.touches[0].phase == TouchPhase.Began)
            {
                m_ScreenPos = Input.touches[0].position;
            }

            if (Input.touches[0].phase == TouchPhase.Moved)
            {
                // Translate works in the object's local axes here, so a rotated object moves along
                // its own x and y.
                transform.Translate(new Vector3(Input.touches[0].deltaPosition.x * Time.deltaTime, Input.touches[0].deltaPosition.y * Time.deltaTime,0));
            }
     
        }

        //缩放
        if (Input.touchCount > 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
            {
                //多点触控第一个手指和第二个手指
                Touch touch_0 = Input.GetTouch(0);
                Touch touch_1 = Input.GetTouch(1);
 
                //记录两个手指的距离(长度)
                curDist = Vector2.Distance(touch_0.position, touch_1.position);
                // t goes back to 0 whenever fewer than two fingers touch, so each pinch seeds
                // lastDist on its own first two-finger frame and does not jump.
                if (t == 0)
                {
                    lastDist = curDist;
                    t = 1;
                }
                distance = curDist - lastDist;
                // For example, fingers moving 50 pixels apart in a frame of 0.02 seconds add 50 ×
                // 0.02 / 100 = 0.01 to every axis. Moving them together subtracts in the same way.
                gameObject.transform.localScale += Vector3.one * distance * Time.deltaTime / 100f;
                
                lastDist = curDist;
            }

        }
    }
 
    #endregion
}
