/*
 * Player badge tiers, declared AMATEURE through EXPERT with underlying values 0 to 3.
 */
namespace DalreTro.UI
{
    public enum Badge
    {
        AMATEURE,
        SEMI_PRO,
        PRO,
        EXPERT
    }
}
