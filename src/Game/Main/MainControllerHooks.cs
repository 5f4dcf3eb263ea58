/*
 * Scene component that hosts the controller's coroutines and points back to it.
 */
using UnityEngine;

namespace Assets.Game.Main
{
    public class MainControllerHooks : MonoBehaviour
    {
        [SerializeField]
        public MainController main;
    }
}
