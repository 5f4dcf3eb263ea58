/*
 * Fans one interactable flag out to several targets: a HoverableButton setter built for the given
 * object, plus one setter for each GraphicRaycaster on that object or its children. Setting
 * Interactable stores the flag and pushes it to each setter in that order.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

namespace Assets.QuaneRio.UI
{
    public class InteractableAccessor
    {
        /// <summary>
        /// Built once in the constructor, so raycasters added to the hierarchy later are not picked
        /// up.
        /// </summary>
        IInteractableSetter[] setters;
        bool _interactable = true;

        public InteractableAccessor(GameObject obj)
        {
            var list = new List<IInteractableSetter>();

            // HoverableButton setter 등록
            list.Add(new InteractableSetter_HoverableButton(obj));

            var raycasts = obj.GetComponentsInChildren<GraphicRaycaster>(true);
            foreach (var rc in raycasts)
            {
                list.Add(new InteractableSetter_GraphicRaycaster(rc));
            }

            setters = list.ToArray();
        }

        public bool Interactable
        {
            get
            {
                return _interactable;
            }
            set
            {
                _interactable = value;
                foreach (var setter in setters)
                {
                    setter.SetInteractable(value);
                }
            }
        }
    }
}
