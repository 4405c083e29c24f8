using UnityEngine;

/// <summary> A puppet's rope: hangs from this object down to the limb at rope_end. </summary>
public class RopeController : MonoBehaviour
{
	public Transform rope_end;
}
