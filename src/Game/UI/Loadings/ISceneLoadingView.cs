/*
 * Declares a loading view that begins at a start value, tracks its progress, and finishes.
 */
using System;
using UnityEngine;

namespace Assets.Game.UI.Loadings
{
    interface ISceneLoadingView
    {
        void Begin(float startValue);
        void Finish(bool deactive);
        float Progress { get; set; }

    }
}
