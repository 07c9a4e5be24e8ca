/*
 * Immutable holder for one progress step: its Actie, a fractional weight such as 0.3, and the
 * status text shown for it.
 */
namespace CYTETEC.BagUpdate
{
    public class ActieEnPercentage
    {
        public Actie Actie { get; }
        public float Percentage { get; }
        public string Status { get; }

        public ActieEnPercentage(Actie actie, float percentage, string status)
        {
            Actie = actie;
            Percentage = percentage;
            Status = status;
        }
    }
}
