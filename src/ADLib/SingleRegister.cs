using System.Globalization;
using System.Linq;

namespace ADLib
{
    /// <summary>
    /// One register of the chip: its address, name, value as two uppercase hex digits, and eight
    /// bits listed from bit 7 down to bit 0, so index 0 is the top bit.
    /// </summary>
    public class SingleRegister
    {
        private string m_strAddr;
        private bool m_bIsPreserve;
        private string m_strRegName;
        private string m_strValue = "00";
        private string[] m_arrBitName;
        private bool[] m_arrBitEnabled;

        public string Addr { get { return m_strAddr; } }
        public bool IsPreserve { get { return m_bIsPreserve; } }
        public string RegName { get { return m_strRegName; } }
        public string Value { get { return m_strValue; } }
        public string[] BitName { get { return m_arrBitName; } }
        public bool[] BitEnabled { get { return m_arrBitEnabled; } set { m_arrBitEnabled = value; } }

        /// <summary>
        /// Every bit is editable unless isReadOnly is set.
        /// </summary>
        public SingleRegister(string addr, bool isPreserve, bool isReadOnly, string regName, params string[] bitName)
        {
            m_strAddr = addr;
            m_bIsPreserve = isPreserve;
            m_strRegName = regName;
            m_arrBitName = bitName;
            m_arrBitEnabled = Enumerable.Repeat(!isReadOnly, 8).ToArray();
        }

        /// <summary>
        /// A register the map did not know, added with the value read back from the device.
        /// </summary>
        public SingleRegister(string addr, string val)
            : this(addr, false, false, "", "", "", "", "", "", "", "", "")
        {
            ForceSetVal(val);
        }

        /// <summary>
        /// Takes the value read back from the device as it is. A val that is not one hex byte
        /// throws.
        /// </summary>
        public void ForceSetVal(string val)
        {
            m_strValue = byte.Parse(val, NumberStyles.HexNumber).ToString("X2");
        }

        /// <summary>
        /// The user's edit: only the enabled bits take the new value, the locked ones keep the
        /// old. A val that is not one hex byte changes nothing.
        /// </summary>
        public void SetVal(string val)
        {
            byte newVal;
            if (!byte.TryParse(val, NumberStyles.HexNumber, null, out newVal))
                return;

            int mask = 0;
            for (int i = 0; i < 8; ++i)
            {
                if (m_arrBitEnabled[i])
                    mask |= 0x80 >> i;
            }

            int oldVal = byte.Parse(m_strValue, NumberStyles.HexNumber);
            m_strValue = ((oldVal & ~mask) | (newVal & mask)).ToString("X2");
        }
    }
}
