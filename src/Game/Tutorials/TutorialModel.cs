/*
 * Persistent record of completed tutorial phases. Phases are stored as a sorted list of phase
 * names and serialized to XML, and the Dirty flag, which is left out of the XML, marks unsaved
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Assets.QuaneRio.Storages;
using Assets.QuaneRio.Utils;

namespace Assets.Game.Tutorials
{
    [Serializable]
    [XmlRootAttribute("tutorial-model")]
        
    public class TutorialModel : IPersistentModel
    {
        private bool _dirty;

        private List<String> _phases = new List<string>();

        [XmlIgnore]
        public bool Dirty
        {
            get { return _dirty; }
            set { _dirty = value; }
        }
        
        public bool IsComplete()
        {
            Phase complete = PhaseKeys.Complete;
            return IsPhaseComplete(complete);
        }

        [XmlArray("phases")]
        [XmlArrayItem("phase")]
        public List<String> Phases
        {
            get
            {
                return _phases;
            }
            set
            {
                Dirty = true;
                _phases = value;
                _phases.Sort();
            }
        }
        /// <summary>
        /// Phases are matched by their ToString text. An already recorded phase returns false, so a
        /// phase added through this method appears only once.
        /// </summary>
        public bool AddPhase(Phase p)
        {
            if (IsPhaseComplete(p))
            {
                return false;
            }

            _phases.Add(p.ToString());
            _phases.Sort();
            

            Dirty = true;
            return true;
        }

        public bool IsPhaseComplete(Phase p)
        {
            return _phases.Contains(p.ToString());
        }
        
        #region IPersistentModel impl.

        public void OnLoad()
        {
        }

        /// <summary>
        /// Takes the other model's list object itself rather than copying it. The Phases setter
        /// sorts that list in place and marks this model dirty, so afterwards both models share one
        /// list.
        /// </summary>
        public bool OverWrite(IPersistentModel o)
        {
            TutorialModel theOther = o as TutorialModel;

            if (theOther == null)
            {
                return false;
            }

            this.Phases = theOther.Phases;

            return true;
        }

        /// <summary>
        /// Resets this model to an empty phase list through OverWrite, which also marks it dirty.
        /// </summary>
        public void FillDefaultValue()
        {
            this.OverWrite(new TutorialModel());
        }

        #endregion
    }
}
