/*
 * A ResponseStatus counts as success only when its integer value is positive.
 */
namespace GooglePlayGames.BasicApi
{
    using GooglePlayGames.OurUtils;

    public class CommonTypesUtil
    {
        public static bool StatusIsSuccess(ResponseStatus status)
        {
            return ((int) status) > 0;
        }
    }
}
