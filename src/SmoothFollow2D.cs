/*
 * Moves the camera horizontally after a target with easing, and keeps its y at 0. Each physics
 * step overwrites the horizontal lead m_XOffset with changableX. Once changeCameraPerspective(1)
 * starts ChangeOffsetX repeating, it raises changableX in steps as the score grows.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class SmoothFollow2D : MonoBehaviour {
    public Transform m_Target;
    public float m_XOffset;
    public float m_YOffset;
    public float m_smoothTime = 0.3f;
    public float changableX=13;
    float margin=0.1f;

    // Use this for initialization
    public void Start () {
		if(m_Target==null){
            m_Target=GameObject.FindGameObjectWithTag("Player").transform;
        }
        }

    public void changeCameraPerspective(int i){
        if(i==1){
             this.GetComponent<Animator>().SetTrigger("First");
             // Only 1 does anything: it fires the animation trigger and calls ChangeOffsetX every
             // 0.2 seconds until the score reaches 40.
             InvokeRepeating("ChangeOffsetX",0f,0.2f);
        }
    }
    
    // Update is called once per frame
    void FixedUpdate () {
        if (m_Target)
        {
            float setx = m_Target.position.x + m_XOffset ;
            float sety = m_Target.position.y + m_YOffset ;
            if(Mathf.Abs(transform.position.x-setx)>margin){
            // Within 0.1 of the goal the camera jumps straight to it. Farther away it closes
            // deltaTime/m_smoothTime of the gap, about 6.7% per 0.02 s step with the default 0.3.
            setx = Mathf.Lerp(transform.position.x, setx, ((1f/m_smoothTime) * Time.deltaTime));}
            if(Mathf.Abs(transform.position.y-sety)>margin){
            sety =  Mathf.Lerp(transform.position.y, sety, m_smoothTime* Time.deltaTime);}
            transform.position = new Vector3(setx,0, transform.position.z);
        }
        m_XOffset = changableX;

        if(!StaticClass.isBallAlive){
            m_Target=null;
        }
    }

    void ChangeOffsetX(){
        if(UIScript.Score<=20){
            changableX = 10;
        }
        else if(UIScript.Score<=25){
            changableX=11;
        }
        else if(UIScript.Score<=30){
            changableX=12;
        }
        else if(UIScript.Score<=35){
            changableX=13;
        }
        else if(UIScript.Score>=35 && UIScript.Score<40){
            changableX=14;
        }
        else if(UIScript.Score>=40){
            CancelInvoke();
        }
    }
}
