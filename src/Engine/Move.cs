/*
 * Represents one move on a grid as a destination cell (I, J) and an origin cell (FromI, FromJ),
 * with -1 in all four fields meaning an empty move. Moves can be changed in place or copied into
 * new ones by SetFrom, SetTo and Revert, and equality and hashing compare all four fields.
 */
namespace Pixo.Engine
{
    public class Move
    {
        private int _i;
        private int _j;

        private int _fromI;
        private int _fromJ;

        /// <summary>
        /// A default move starts empty, so IsEmpty is true until its fields are set.
        /// </summary>
        public Move()
        {
            SetEmpty();
        }

        public void SetEmpty()
        {
            _i = -1;
            _j = -1;
            _fromI = -1;
            _fromJ = -1;
        }

        public Move(int i, int j, int fromI, int fromJ)
        {
            _i = i;
            _j = j;
            _fromI = fromI;
            _fromJ = fromJ;
        }

        public int I
        {
            get { return _i; }
            set { _i = value; }
        }

        public int J
        {
            get { return _j; }
            set { _j = value; }
        }

        public int FromI
        {
            get { return _fromI; }
            set { _fromI = value; }
        }

        public int FromJ
        {
            get { return _fromJ; }
            set { _fromJ = value; }
        }

        public override string ToString()
        {
            return string.Format("FromI: {0}, FromJ: {1}, ToI: {2}, ToJ:{3}", FromI, FromJ, I, J);
        }

        /// <summary>
        /// Swaps origin and destination on this instance itself, then returns a separate copy of
        /// the swapped values; for example (I 2, J 3, FromI 0, FromJ 1) becomes (0, 1, 2, 3) both
        /// here and in the result.
        /// </summary>
        public Move Revert()
        {
            int auxI 		= _i;
            int auxJ 		= _j;

            _i 				= _fromI;
            _j 				= _fromJ;

            _fromI 			= auxI;
            _fromJ 			= auxJ;

            return new Move(_i, _j, _fromI, _fromJ);
        }

        /// <summary>
        /// Leaves the given move untouched and returns a new one with its destination and the new
        /// origin.
        /// </summary>
        public static Move SetFrom(Move move, int fromI, int fromJ)
        {
            return new Move(move.I, move.J, fromI, fromJ);
        }

        public static Move SetTo(Move move, int toI, int toJ)
        {
            return new Move(toI, toJ, move.FromI, move.FromJ);
        }

        public bool IsEmpty()
        {
            return FromI == -1 && FromJ == -1 && I == -1 && J == -1;
        }

        /// <summary>
        /// True only when origin and destination match and are not -1; (4, 5, 4, 5) gives true,
        /// while an empty move gives false even though its fields also match.
        /// </summary>
        public bool Arrived()
        {
            return FromI == I && FromJ == J && FromI != -1 && FromJ != -1;
        }

        public bool Equals(Move other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return other._i == _i && other._j == _j && other._fromI == _fromI && other._fromJ == _fromJ;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // The exact type check means an instance of a subclass is never equal to a Move.
            if (obj.GetType() != typeof(Move))
            {
                return false;
            }
            return Equals((Move)obj);
        }

        public override int GetHashCode()
        {
            // All four fields are mixed with the factor 397; unchecked lets the multiplication
            // wrap on overflow instead of throwing.
            unchecked
            {
                int result = _i;
                result = (result * 397) ^ _j;
                result = (result * 397) ^ _fromI;
                result = (result * 397) ^ _fromJ;
                return result;
            }
        }

        /// <summary>
        /// Same result as SetEmpty, done through the property setters.
        /// </summary>
        public void Clear()
        {
            FromI = -1;
            FromJ = -1;
            I = -1;
            J = -1;
        }
    }
}
