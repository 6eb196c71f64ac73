/*
 * A user task that also carries a skip price and a skip type. Every other constructor argument is
 * passed unchanged to the UserTask base, which owns the progress and state logic.
 */
using U = tangent.gamelib.usertask;

namespace tangent.tomrun.data
{
    public class Mission : U.UserTask
    {
        /// <summary>
        /// The numbers 1 to 3 are set explicitly, so a cast from an int maps directly to these
        /// members.
        /// </summary>
        public enum SkipType
        {
            DIA = 1,
            COIN = 2,
            ADS = 3,
        }

        /// <summary>
        /// Defaults to zero with DIA; the constructor always overwrites both values.
        /// </summary>
        private int m_skipPrice = 0;

        private SkipType m_skipType = SkipType.DIA;

        /// <summary>
        /// Skip fields are stored after the base constructor has set up the task.
        /// </summary>
        public Mission(int _index
            , long _completeCount
            , int _eventTypeID
            , System.Collections.Generic.HashSet<int> _eventTargetItemIDList
            , U.UserTask.PROGRESS_TYPE _progressType
            , int _resetEventTypeIDList
            , int _skipPrice
            , SkipType _skipType
            )
            : base( _index
                , _completeCount
                , _eventTypeID
                , _eventTargetItemIDList
                , _progressType
                , _resetEventTypeIDList )
        {
            m_skipPrice = _skipPrice;
            m_skipType = _skipType;
        }

        public int SkipPrice
        {
            get { return m_skipPrice; }
        }

        public SkipType eSkipType
        {
            get { return m_skipType; }
        }
    }
}
