using UnityEngine;

/// <summary> Marks a level's camera rig, which game modes grab when a level is prepared. </summary>
public class CameraStateMachine : MonoBehaviour
{
}
