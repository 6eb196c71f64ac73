
/*
 * Declares a ranking manager with no state and an empty constructor.
 */
namespace tangent.tomrun.data
{
    public class WeeklyRankingManager
    {
        public WeeklyRankingManager()
        {
        }
    }
}
