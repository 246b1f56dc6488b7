using UnityEngine;
 using UnityEngine.UI;

 [RequireComponent(typeof(Toggle))]
 public class TeamChatTab : MonoBehaviour
 {
     public Animator queueAnimator; // The animator for the queue component

     /// <summary>
     /// Drives the queue animator's Open flag from the toggle state.
     /// </summary>
     public void OnToggle(bool enabled)
     {
         queueAnimator.SetBool("Open", enabled);
     }
 }
