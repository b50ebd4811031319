/*
 * A label that counts its text up or down toward an integer held in a GlobalVars variable, over
 * Duration seconds and after Delay seconds. Update starts a count on the first frame when
 * playAutomatically is set, and whenever autoSpin finds that the shown value differs from the
 * variable. OnChangeVariableName starts a count toward a different variable. Each count begins
 * from the value last shown, and OnAnimStart and OnAnimEnd messages bracket it.
 */
using UnityEngine;

[AddComponentMenu("GUI/Spinning Score Display")]
public class SpinningScoreDisplay : Label
{
    // Auto spin... manage by internal evaulations
    // Spin in Seconds!? exciting!
    // when spinning we should evaluate the SPEED of the spinning by how much time!!
    public float m_duration = 1.0f;
    public float m_delay;
    public string m_variableName = string.Empty;
    public bool autoSpin = true;
    public bool playAutomatically = true;
    
    /*----------------------------------------------------------------------------------------------------------------*/
    private bool isFirstUpdate = true;
    private float startTime;
    /// <summary>
    /// This is the last value shown; it starts at zero, so the first count runs up from 0.
    /// </summary>
    private int spinScore;
    private int spinFrom;
    private bool hasStarted;
    /*----------------------------------------------------------------------------------------------------------------*/

    public string VariableName
    {
        get { return this.m_variableName; }
        set { this.m_variableName = value; }
    }
    
    public float Duration
    {
        get
        {
            return this.m_duration;
        }
        set
        {
            this.m_duration = value;
        }   
    }
    
    public float Delay
    {
        get { return this.m_delay; }
        set { this.m_delay = value; }
    }
    
    public bool IsPlaying{ get; private set; }
    /*----------------------------------------------------------------------------------------------------------------*/
    
    protected override void Start()
    {
        base.Start();
        this.startTime = Time.time + this.Delay;
        this.isFirstUpdate = true;
    }
    
    /// <summary>
    /// The time fraction is not capped, but the clamp keeps the result between spinFrom and the
    /// target. For example, a count from 0 to 1000 over 1 second gives ceil(250) = 250 at 0.25 s,
    /// and at 1.2 s gives 1200, clamped to 1000. For a falling count the bounds swap.
    /// </summary>
    protected int EvaluateScore()
    {
        float lerp = ((Time.time - this.startTime) / this.Duration);
        int score = (int)(GlobalVars.GetVariable(this.VariableName));
        int differ = score - this.spinFrom;
        this.spinScore = Mathf.CeilToInt(differ * lerp) + this.spinFrom;
        this.spinScore = Mathf.Clamp(this.spinScore, differ > 0 ? this.spinFrom : score, differ > 0 ? score : this.spinFrom);
        return this.spinScore;
    }
    
    /// <summary>
    /// Only a different name restarts the count, which then runs from the value on screen toward
    /// the new variable after Delay.
    /// </summary>
    protected void OnChangeVariableName(string name)
    {
        if(name != this.VariableName)
        {
            this.VariableName = name;
            this.IsPlaying = true;
            this.startTime = Time.time + this.Delay;
            this.spinFrom = this.spinScore;
            this.hasStarted = true;
            SendMessage("OnAnimStart", "SpinningDisplay", SendMessageOptions.DontRequireReceiver);
        }
    }
    
    protected override void Update()
    {
        if(this.playAutomatically && this.isFirstUpdate == true)
        {
            this.IsPlaying = true;
            this.isFirstUpdate = false;
        }
        
        // During the delay the method returns before base.Update, so the base label update is
        // skipped as well.
        if(Time.time < this.startTime)
        {
            return;
        }
        
        if(this.autoSpin == true && this.IsPlaying == false)
        {
            int val = (int)GlobalVars.GetVariable(this.VariableName);
            if(this.spinScore != val)
            {
                // set the score!
                this.IsPlaying = true;
                this.startTime = Time.time + this.Delay;
                this.spinFrom = this.spinScore;
                this.hasStarted = true;
                SendMessage("OnAnimStart", "SpinningDisplay", SendMessageOptions.DontRequireReceiver);
            }
        }
        
        if(this.IsPlaying == true)
        {
            // This OnAnimStart fires at most once for the component's lifetime, for a count that
            // sent none. Later counts send their own from where they start.
            if(this.hasStarted == false)
            {
                this.hasStarted = true;
                SendMessage("OnAnimStart", "SpinningDisplay", SendMessageOptions.DontRequireReceiver);
            }
            
            this.Text = this.EvaluateScore().ToString();
        }
        
        // The text is written before this check, so the last playing frame past the end shows the
        // clamped target.
        if(Time.time > this.startTime + this.Duration)
        {
            if(this.IsPlaying == true)
            {
                this.IsPlaying = false;
                SendMessage("OnAnimEnd", "SpinningDisplay", SendMessageOptions.DontRequireReceiver);
            }
        }
        
        base.Update();
    }
}
