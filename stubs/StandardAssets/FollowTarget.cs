// Stand-in for Unity Standard Assets: UnityStandardAssets.Utility.FollowTarget
// (its object follows `target` at `offset`, in LateUpdate).
using UnityEngine;

namespace UnityStandardAssets.Utility
{
    public class FollowTarget : MonoBehaviour
    {
        public Transform target;
        public Vector3 offset = new Vector3(0f, 7.5f, 0f);

        void LateUpdate()
        {
            transform.position = target.position + offset;
        }
    }
}
