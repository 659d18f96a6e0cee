/*
 * Packs four two-bit TransmittingResult values, one per corner, into a single byte. The slots sit
 * at shifts 0, 2, 4 and 6 for UpperRight, UpperLeft, BottomRight and BottomLeft.
 */
namespace President.Models
{
    public struct TransmittingRepresentation
    {
        private byte m_data;

        public TransmittingResult UpperRight { get { return (TransmittingResult)(m_data & 3); } }
        public TransmittingResult UpperLeft { get { return (TransmittingResult)(m_data >> 2 & 3); } }
        public TransmittingResult BottomRight { get { return (TransmittingResult)(m_data >> 4 & 3); } }
        public TransmittingResult BottomLeft { get { return (TransmittingResult)(m_data >> 6 & 3); } }

        public bool Equals(TransmittingRepresentation obj)
        {
            return
                UpperRight == obj.UpperRight &&
                UpperLeft == obj.UpperLeft &&
                BottomRight == obj.BottomRight &&
                BottomLeft == obj.BottomLeft;
        }

        public override string ToString()
        {
            return string.Format("{0}, {1}, {2}, {3}", UpperLeft, UpperRight, BottomLeft, BottomRight);
        }

        /// <summary>
        /// Indexed by a Direction's integer value, this gives the bit shift of that direction's
        /// slot.
        /// </summary>
        private static readonly byte[] s_dirTable =
            new byte[]
            {
            2, 0,
            6, 4
            };

        public void Set(Direction dir, TransmittingResult value)
        {
            // Bits are only ORed in, so a slot can gain bits but never lose them. Example: value 2
            // at shift 4 ORs in 32, and BottomRight then reads (32 >> 4) & 3 = 2.
            m_data |= (byte)(((byte)value & 3) << s_dirTable[(int)dir]);
        }

        private void Set(ref TransmittingResult container, TransmittingResult value)
        {
            if (container < value)
            {
                container = value;
            }
        }

        /// <summary>
        /// True when any corner's slot holds a result other than NONE.
        /// </summary>
        public static implicit operator bool(TransmittingRepresentation repr)
        {
            return
                repr.UpperRight != TransmittingResult.NONE ||
                repr.UpperLeft != TransmittingResult.NONE ||
                repr.BottomRight != TransmittingResult.NONE ||
                repr.BottomLeft != TransmittingResult.NONE;
        }
    }
}
