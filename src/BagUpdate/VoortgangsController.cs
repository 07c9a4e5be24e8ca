using System;
using System.Collections.Generic;
using System.Linq;

namespace CYTETEC.BagUpdate
{
    /// <summary>
    /// Turns the progress of the current step into progress of the whole run. The steps are
    /// recorded in order, each with its share of the total; events are raised on the caller's
    /// thread.
    /// </summary>
    public class VoortgangsController
    {
        private readonly List<ActieEnPercentage> _acties = new List<ActieEnPercentage>();
        private ActieEnPercentage _huidigeActie;
        private float _percentageVoorHuidigeActie;

        public event EventHandler<VoortgangEventArguments> VoortgangGewijzigd;

        public void ToevoegenActieMetPercentage(Actie actie, float percentage, string status)
        {
            _acties.Add(new ActieEnPercentage(actie, percentage, status));
        }

        public void StartActie(Actie actie)
        {
            var index = _acties.FindIndex(a => a.Actie == actie);
            _huidigeActie = _acties[index];
            _percentageVoorHuidigeActie = _acties.Take(index).Sum(a => a.Percentage);
            DoorgevenVoortgang(0);
        }

        public void DoorgevenVoortgang(float fractie)
        {
            DoorgevenVoortgang(fractie, _huidigeActie.Status);
        }

        public void DoorgevenVoortgang(float fractie, string status)
        {
            VoortgangGewijzigd?.Invoke(this, new VoortgangEventArguments(_percentageVoorHuidigeActie + _huidigeActie.Percentage * fractie, status));
        }
    }
}
