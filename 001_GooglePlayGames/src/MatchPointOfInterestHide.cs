/*
 * Each frame, tests every touch against this element's screen rectangle and, on a hit, sends its
 * configured interest to the match server. A static flag shared by all instances allows at most
 * one send per frame, because LateUpdate clears it only after every Update has run.
 */
using System;
using UnityEngine;
using privivan.gameLobbyLib;

public class MatchPointOfInterestHide : MonoBehaviour
{
    public BattleSyncNotice.VIEWABLE_ACTION Type;
    
    public static bool ignoreHits;
    private RectTransform rect;
  
    void Start()
    {
        rect = GetComponent<RectTransform>();
    }
    
    // Update is called once per frame
    void Update()
    {
        foreach (Touch t in Input.touches)
        {
            TryHit(t.position);
        }
    }

    void TryHit(Vector2 position)
    {
        Canvas c = transform.GetRootCanvas();
        if (c == null)
            return;
            
        // A null world camera, as on overlay canvases, makes the hit test use raw screen space.
        Camera inst = c.worldCamera;
        if (RectTransformUtility.RectangleContainsScreenPoint(rect, position, inst))
        {
            Hit();
        }
    }
 
    void Hit()
    {
        if (ignoreHits == false)
        {
            // Set even when nothing is sent, so NONE still consumes the frame's hit.
            ignoreHits = true;
            
            if (Type != BattleSyncNotice.VIEWABLE_ACTION.NONE && ManualSingleton<MatchServerConnection>.Instance != null)
            {
                ManualSingleton<MatchServerConnection>.Instance.SendInterest(Type);
            }
        }
    }
    
    private void LateUpdate()
    {
        ignoreHits = false;
        
    }
}
