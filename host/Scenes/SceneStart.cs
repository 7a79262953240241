using System;
using UnityEngine;

namespace Host.Scenes
{
    // What a scene file calls when the scene starts, as an animation event on its first frame would.
    class SceneStart : MonoBehaviour
    {
        public Action OnStart;

        void Start() => OnStart?.Invoke();
    }
}
