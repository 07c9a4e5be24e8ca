using System;

namespace CYTETEC.BagUpdate
{
    /// <summary>
    /// Progress of the whole run (0 to 1) and the status text to show.
    /// </summary>
    public class VoortgangEventArguments : EventArgs
    {
        public float Percentage { get; }
        public string Status { get; }

        public VoortgangEventArguments(float percentage, string status)
        {
            Percentage = percentage;
            Status = status;
        }
    }
}
