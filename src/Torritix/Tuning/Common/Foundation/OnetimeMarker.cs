using System.Collections.Generic;

namespace Torritix.Tuning.Common.Foundation
{
    /// <summary>
    /// A value that can be marked once: the first change away from the initial value is kept, and
    /// later changes are ignored.
    /// </summary>
    public class OnetimeMarker<T>
    {
        T FValue;
        bool FMarked;

        public OnetimeMarker(T aInitial)
        {
            FValue = aInitial;
        }

        public T Value
        {
            get { return FValue; }
            set
            {
                if (!FMarked && !EqualityComparer<T>.Default.Equals(FValue, value))
                {
                    FValue = value;
                    FMarked = true;
                }
            }
        }
    }
}
