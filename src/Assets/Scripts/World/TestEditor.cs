/*
 * MonoBehaviour whose only member is the public Transform field m_child.
 */
using UnityEngine;

namespace Assets.Scripts.World
{
    public class TestEditor : MonoBehaviour
    {
        public Transform m_child;
    }
}
