/*
 * Sweeps the "_scroll" float of the shine material from shineStart toward shineEnd, then jumps
 * back and repeats for as long as the component updates.
 */
using UnityEngine;

public class AnimateShine : MonoBehaviour
{
    public Material shine;
    
    int shineShaderID;
    float shineTime = 0;

    public float shineStart = 2.9f;
    public float shineEnd = -1;
    public float shineSpeed = 0.5f;

    void Start()
    {
        shineShaderID = Shader.PropertyToID("_scroll");
        shine.SetFloat(shineShaderID, shineStart);
    }

	public void Update()
    {
        // The modulo keeps shineTime in [0, 1). At speed 0.5 one sweep takes 2 seconds, after
        // which it restarts at shineStart.
        shineTime = (shineTime + Time.deltaTime * shineSpeed) % 1;
        shine.SetFloat(shineShaderID, Mathf.Lerp(shineStart, shineEnd, shineTime));
    }
}
