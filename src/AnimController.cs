/*
 * Copies the bike controller's speed, brake and steering values into Animator parameters every
 * frame, so the biker animation follows the vehicle. Update reads bike and writes Speed, Break,
 * Stand, NeedLeft and NeedRight on biker, so both references must be assigned before the first
 * frame.
 */
using UnityEngine;

public class AnimController : MonoBehaviour {

    public RCCCarControllerV2 bike;

   
    public float _speed;
    public bool _break;
    public bool _start;
    public bool _stand;
    [HideInInspector]
    public bool _jump;

    public bool _needleft;
    public bool _needright;
    public float _angle;

   
    public Animator biker;

 

    private static AnimController _instance = null;
    /// <summary>
    /// Finds the component lazily on first access and caches it; while none exists in the scene,
    /// the lookup repeats on each access and returns null.
    /// </summary>
    public static AnimController Instance { get { if (_instance == null) { _instance = FindObjectOfType<AnimController>(); } return _instance; } }


    void Start () 
    {
        _speed = 0f;
        _break = false;
        _start = true;
        _stand = true;
        _jump = false;

        _needleft = false;
        _needright = false;
        _angle = 0f;

        
	}
	
	void Update () 
    {
        _speed = bike.speed;
        biker.SetFloat("Speed", _speed);

        _angle = bike.steerInput;

        if (bike.brakeInput > 0f)
        {
            _break = true;
            biker.SetBool("Break",_break);
        }
        else
        {
            _break = false;
            biker.SetBool("Break", _break);
        }

        // Below 0.05 the bike counts as standing, e.g. speed 0.03 sets Stand true.
        if (bike.speed < 0.05f)
        {
            _stand = true;
            biker.SetBool("Stand", _stand);
        }
        else
        {
            _stand = false;
            biker.SetBool("Stand", _stand);
        }

        // Steering past ±0.2 picks one lean side; at exactly -0.2 or 0.2 no branch runs and the
        // previous lean flags stay.
        if (_angle < -0.2f)
        {
            biker.SetBool("NeedLeft", true);
            biker.SetBool("NeedRight", false);
        }
        if (_angle > 0.2f)
        {
            biker.SetBool("NeedLeft", false);
            biker.SetBool("NeedRight", true);
        }
        if (_angle > -0.2f && _angle < 0.2f)
        {
            biker.SetBool("NeedLeft", false);
            biker.SetBool("NeedRight", false);
        }
        
        

       
    }

}
