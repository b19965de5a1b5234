// Stand-in for the Realistic Car Controller asset's vehicle controller: its physics is not rebuilt,
// only the speed that parking.cs sets.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public float speed;
}
