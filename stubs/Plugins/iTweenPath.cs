// Stand-in for the iTweenPath script (written from its callers): a named list of path nodes set in the
// scene.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    public List<Vector3> nodes = new List<Vector3>();
}
