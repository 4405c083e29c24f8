using UnityEngine;

/// <summary> Base of the scripts that set up a game mode's level scene. </summary>
public class GameModeScene : MonoBehaviour
{
}
