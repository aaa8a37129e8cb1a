/*
 * Orders RaceId components by CurrentDistance, largest first, so sorting puts the leader at index
 * 0.
 */
using System.Collections.Generic;

namespace Ralleria.Race
{
    class RaceIdSortByPosition : IComparer<RaceId>
    {
        public int Compare(RaceId x, RaceId y) {

            if (x.CurrentDistance < y.CurrentDistance)
            {
                return 1;
            }
            else if (x.CurrentDistance > y.CurrentDistance)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }
    }
}
