// Stand-in for Cinemachine's virtual camera: it keeps what it follows and looks at; nothing renders here.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public Transform Follow;
        public Transform LookAt;
    }
}
