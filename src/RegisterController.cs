/*
 * Keeps a table of byte registers keyed by two-character address strings, each holding a name,
 * eight bit names, a value and a per-bit enable mask. The constructor fills the table, then
 * SetBitEnabled narrows which bits non-admin logins may use, and then the total and preserved
 * counts are taken. Values come in through SetVal, which handles known addresses only, or SetVals,
 * which reads a packed string of address and value records and lets an admin login add new
 * registers. Values go out as packed strings: GetWriteStr gives a hex count plus address and value
 * records, GetReadStr gives a count plus addresses, and GetFileSaveStr gives a text listing.
 * Define.LoginId is read once at construction and again in several calls, so behaviour depends on
 * who is logged in and when.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnitedUI
{
    internal class RegisterController
    {
        /// <summary>
        /// Keys are the addresses as written in the constructor, such as "0A". The default string
        /// comparer is case-sensitive, so "0a" finds nothing. Each key should equal its register's
        /// Addr, because lookups use the key while GetWriteStr, GetReadStr and GetFileSaveStr emit
        /// Addr.
        /// </summary>
        private Dictionary<string, ADLib.SingleRegister> m_dicReg = new Dictionary<string, ADLib.SingleRegister>();

        /// <summary>
        /// Returns the live dictionary, not a copy. Entries a caller adds or removes show up in
        /// GetReadStr, GetWriteStr and GetFileSaveStr, but TotalRegCnt and the preserved count stay
        /// unchanged.
        /// </summary>
        public Dictionary<string, ADLib.SingleRegister> Datas { get { return m_dicReg; } }
        public string OneByteAddr { get; set; }
        public string OneByteVal { get; set; }

        /// <summary>
        /// The preserved registers, counted at the end of the constructor. GetRegCntForCustomer
        /// subtracts this from the total for non-admin logins.
        /// </summary>
        private int m_iAdminRegCnt;
        /// <summary>
        /// Fixed at the end of the constructor. Registers that SetVals adds later are not counted
        /// here, so after such an add, TotalRegCnt and GetRegCntForCustomer can be smaller than the
        /// count GetReadStr writes.
        /// </summary>
        private int m_iTotalRegCnt;
        public int TotalRegCnt { get { return m_iTotalRegCnt; } }

        /// <summary>
        /// Each entry passes the address, two flags, a register name and eight bit names, with an
        /// empty string marking a position that has no named bit. SetBitEnabled relies on the same
        /// position order: in each array it sets, true sits exactly where a name was given here.
        /// For example, "02" has three empty names then five, and its array is three false then
        /// five true.
        /// </summary>
        public RegisterController()
        {
            m_dicReg["02"] = new ADLib.SingleRegister("02", false, false, "SENSITIVITY1",
                "", "", "", "Sensitivity_CS01[4]", "Sensitivity_CS01[3]", "Sensitivity_CS01[2]", "Sensitivity_CS01[1]", "Sensitivity_CS01[0]");
            m_dicReg["03"] = new ADLib.SingleRegister("03", false, false, "SENSITIVITY2",
                "", "", "", "Sensitivity_CS02[4]", "Sensitivity_CS02[3]", "Sensitivity_CS02[2]", "Sensitivity_CS02[1]", "Sensitivity_CS02[0]");
            m_dicReg["04"] = new ADLib.SingleRegister("04", false, false, "SENSITIVITY3",
                "", "", "", "Sensitivity_CS03[4]", "Sensitivity_CS03[3]", "Sensitivity_CS03[2]", "Sensitivity_CS03[1]", "Sensitivity_CS03[0]");
            m_dicReg["05"] = new ADLib.SingleRegister("05", false, false, "SENSITIVITY4",
                "", "", "", "Sensitivity_CS04[4]", "Sensitivity_CS04[3]", "Sensitivity_CS04[2]", "Sensitivity_CS04[1]", "Sensitivity_CS04[0]");
            m_dicReg["0A"] = new ADLib.SingleRegister("0A", false, false, "SENSITIVITY5",
                "", "", "", "Sensitivity_CS05[4]", "Sensitivity_CS05[3]", "Sensitivity_CS05[2]", "Sensitivity_CS05[1]", "Sensitivity_CS05[0]");
            m_dicReg["0B"] = new ADLib.SingleRegister("0B", false, false, "SENSITIVITY6",
                "", "", "", "Sensitivity_CS06[4]", "Sensitivity_CS06[3]", "Sensitivity_CS06[2]", "Sensitivity_CS06[1]", "Sensitivity_CS06[0]");
            m_dicReg["0C"] = new ADLib.SingleRegister("0C", false, false, "SENSITIVITY7",
                "", "", "", "Sensitivity_CS07[4]", "Sensitivity_CS07[3]", "Sensitivity_CS07[2]", "Sensitivity_CS07[1]", "Sensitivity_CS07[0]");
            m_dicReg["0D"] = new ADLib.SingleRegister("0D", false, false, "SENSITIVITY8",
                "", "", "", "Sensitivity_CS08[4]", "Sensitivity_CS08[3]", "Sensitivity_CS08[2]", "Sensitivity_CS08[1]", "Sensitivity_CS08[0]"); 
            
            m_dicReg["0E"] = new ADLib.SingleRegister("0E", false, false, "CTRL1",
                "BFMode", "FTC[1]", "FTC[0]", "SingleMode", "", "RTC[2]", "RTC[1]", "RTC[0]");
            m_dicReg["0F"] = new ADLib.SingleRegister("0F", false, false, "CTRL2",
                "", "CDisTimeOpt", "CSImpSel", "MFMMode", "SWReset", "Sleep", "FastRespMode", "FastRespEn");
            m_dicReg["12"] = new ADLib.SingleRegister("12", false, false, "CH_RST1",
                "", "", "", "", "CHRst_CS[3]", "CHRst_CS[2]", "CHRst_CS[1]", "CHRst_CS[0]");
            m_dicReg["13"] = new ADLib.SingleRegister("13", false, false, "CH_RST2",
                "", "", "", "", "CHRst_CS[7]", "CHRst_CS[6]", "CHRst_CS[5]", "CHRst_CS[4]");
            m_dicReg["14"] = new ADLib.SingleRegister("14", false, false, "CAL_HOLD1",
                "", "", "", "", "CalHold_CS[3]", "CalHold_CS[2]", "CalHold_CS[1]", "CalHold_CS[0]");
            m_dicReg["15"] = new ADLib.SingleRegister("15", false, false, "CAL_HOLD2",
                "", "", "", "", "CalHold_CS[7]", "CalHold_CS[6]", "CalHold_CS[5]", "CalHold_CS[4]");

            m_dicReg["16"] = new ADLib.SingleRegister("16", true, false, "CTRL3",
                "", "HalfDLatchEn", "HalfSenMode", "HalfSenEn", "", "", "STBSenMode", "STBSenEn");
            m_dicReg["17"] = new ADLib.SingleRegister("17", true, false, "MODE_SSTVT1",
                "Sstvt_H_CS02[3]", "Sstvt_H_CS02[2]", "Sstvt_H_CS02[1]", "Sstvt_H_CS02[0]", 
                "Sstvt_H_CS01[3]", "Sstvt_H_CS01[2]", "Sstvt_H_CS01[1]", "Sstvt_H_CS01[0]");
            m_dicReg["18"] = new ADLib.SingleRegister("18", true, false, "MODE_SSTVT2",
                "Sstvt_H_CS04[3]", "Sstvt_H_CS04[2]", "Sstvt_H_CS04[1]", "Sstvt_H_CS04[0]",
                "Sstvt_H_CS03[3]", "Sstvt_H_CS03[2]", "Sstvt_H_CS03[1]", "Sstvt_H_CS03[0]");
            m_dicReg["1B"] = new ADLib.SingleRegister("1B", true, false, "MODE_SSTVT3",
                "Sstvt_H_CS06[3]", "Sstvt_H_CS06[2]", "Sstvt_H_CS06[1]", "Sstvt_H_CS06[0]",
                "Sstvt_H_CS05[3]", "Sstvt_H_CS05[2]", "Sstvt_H_CS05[1]", "Sstvt_H_CS05[0]");
            m_dicReg["1C"] = new ADLib.SingleRegister("1C", true, false, "MODE_SSTVT4",
                "Sstvt_H_CS08[3]", "Sstvt_H_CS08[2]", "Sstvt_H_CS08[1]", "Sstvt_H_CS08[0]", 
                "Sstvt_H_CS07[3]", "Sstvt_H_CS07[2]", "Sstvt_H_CS07[1]", "Sstvt_H_CS07[0]");
            m_dicReg["1D"] = new ADLib.SingleRegister("1D", true, false, "MODE_SSTVT5",
                "", "", "", "", "", "Sstvt_H_CR[2]", "Sstvt_H_CR[1]", "Sstvt_H_CR[0]");
            // This register and "57" have an empty name, so GetRegisterName returns "" for them
            // just as it does for an unknown address; use HasRegister to tell the two apart.
            m_dicReg["1F"] = new ADLib.SingleRegister("1F", true, false, "",
                "", "", "", "", "", "", "gth_opt[1]", "gth_opt[0]");
            m_dicReg["27"] = new ADLib.SingleRegister("27", true, false, "SEN_CLK_OPT",
                "", "", "CRCap", "Rshort(VDD_MODE)", "", "", "SenseClkOpt[1]", "SenseClkOpt[0]");
            m_dicReg["28"] = new ADLib.SingleRegister("28", true, false, "CAP_CTRL",
                "CapCalAvgOpt[1]", "CapCalAvgOpt[0]", "AutoCalAvgOpt[1]", "AutoCalAvgOpt[0]", "CapCalWCR", "CapDiffResol[1]", "CapDiffResol[0]", "CapCalEn");
            m_dicReg["29"] = new ADLib.SingleRegister("29", false, false, "ERR_PER",
                "ErrModeOpt", "ErrModeDisable", "ErrPercentOpt[1]", "ErrPercentOpt[0]", "", "", "", "");
            m_dicReg["2A"] = new ADLib.SingleRegister("2A", false, false, "CR_CAL_SPD",
                "", "CRDnCalOpt[2]", "CRDnCalOpt[1]", "CRDnCalOpt[0]", "", "CRUpCalOpt[2]", "CRUpCalOpt[1]", "CRUpCalOpt[0]");
            m_dicReg["2B"] = new ADLib.SingleRegister("2B", false, false, "CS_CAL_SPD",
                "", "CSDnCalOpt[2]", "CSDnCalOpt[1]", "CSDnCalOpt[0]", "", "CSUpCalOpt[2]", "CSUpCalOpt[1]", "CSUpCalOpt[0]");
            m_dicReg["2C"] = new ADLib.SingleRegister("2C", false, false, "IDLE_TIME_CTRL",
                "", "", "SleepTimeOpt[1]", "SleepTimeOpt[0]", "FastCalMode", "FastBSOpt[1]", "FastBSOpt[0]", "FastBSEn");
            m_dicReg["2D"] = new ADLib.SingleRegister("2D", true, false, "REGU_CTRL_LOCK",
                "reg_sel_acc_en", "vdrop_hold_en", "", "", "", "", "LOCK_REG_SEL[1]", "LOCK_REG_SEL[0]");
            m_dicReg["2E"] = new ADLib.SingleRegister("2E", true, false, "REGU_CTRL",
                "", "", "", "", "", "", "", "reg_sel_opt");
            m_dicReg["2F"] = new ADLib.SingleRegister("2F", true, false, "ANA_SEL",
                "ClkOutSel[3]", "ClkOutSel[2]", "ClkOutSel[1]", "ClkOutSel[0]", "", "CLK_TEST", "CompSel", "VrefSel");
            m_dicReg["30"] = new ADLib.SingleRegister("30", true, false, "CR_CAP_CTRL",
                "CAP_SEL_CR[7]", "CAP_SEL_CR[6]", "CAP_SEL_CR[5]", "CAP_SEL_CR[4]", "CAP_SEL_CR[3]", "CAP_SEL_CR[2]", "CAP_SEL_CR[1]", "CAP_SEL_CR[0]");
            m_dicReg["31"] = new ADLib.SingleRegister("31", false, false, "CS1_CAP_CTRL",
                "CAP_SEL_CS1[7]", "CAP_SEL_CS1[6]", "CAP_SEL_CS1[5]", "CAP_SEL_CS1[4]", "CAP_SEL_CS1[3]", "CAP_SEL_CS1[2]", "CAP_SEL_CS1[1]", "CAP_SEL_CS1[0]");
            m_dicReg["32"] = new ADLib.SingleRegister("32", false, false, "CS2_CAP_CTRL",
                "CAP_SEL_CS2[7]", "CAP_SEL_CS2[6]", "CAP_SEL_CS2[5]", "CAP_SEL_CS2[4]", "CAP_SEL_CS2[3]", "CAP_SEL_CS2[2]", "CAP_SEL_CS2[1]", "CAP_SEL_CS2[0]");
            m_dicReg["33"] = new ADLib.SingleRegister("33", false, false, "CS3_CAP_CTRL",
                "CAP_SEL_CS3[7]", "CAP_SEL_CS3[6]", "CAP_SEL_CS3[5]", "CAP_SEL_CS3[4]", "CAP_SEL_CS3[3]", "CAP_SEL_CS3[2]", "CAP_SEL_CS3[1]", "CAP_SEL_CS3[0]");
            m_dicReg["34"] = new ADLib.SingleRegister("34", false, false, "CS4_CAP_CTRL",
                "CAP_SEL_CS4[7]", "CAP_SEL_CS4[6]", "CAP_SEL_CS4[5]", "CAP_SEL_CS4[4]", "CAP_SEL_CS4[3]", "CAP_SEL_CS4[2]", "CAP_SEL_CS4[1]", "CAP_SEL_CS4[0]");
            m_dicReg["39"] = new ADLib.SingleRegister("39", false, false, "CS5_CAP_CTRL",
                "CAP_SEL_CS5[7]", "CAP_SEL_CS5[6]", "CAP_SEL_CS5[5]", "CAP_SEL_CS5[4]", "CAP_SEL_CS5[3]", "CAP_SEL_CS5[2]", "CAP_SEL_CS5[1]", "CAP_SEL_CS5[0]");
            m_dicReg["3A"] = new ADLib.SingleRegister("3A", false, false, "CS6_CAP_CTRL",
                "CAP_SEL_CS6[7]", "CAP_SEL_CS6[6]", "CAP_SEL_CS6[5]", "CAP_SEL_CS6[4]", "CAP_SEL_CS6[3]", "CAP_SEL_CS6[2]", "CAP_SEL_CS6[1]", "CAP_SEL_CS6[0]");
            m_dicReg["3B"] = new ADLib.SingleRegister("3B", false, false, "CS7_CAP_CTRL",
                "CAP_SEL_CS7[7]", "CAP_SEL_CS7[6]", "CAP_SEL_CS7[5]", "CAP_SEL_CS7[4]", "CAP_SEL_CS7[3]", "CAP_SEL_CS7[2]", "CAP_SEL_CS7[1]", "CAP_SEL_CS7[0]");
            m_dicReg["3C"] = new ADLib.SingleRegister("3C", false, false, "CS8_CAP_CTRL",
                "CAP_SEL_CS8[7]", "CAP_SEL_CS8[6]", "CAP_SEL_CS8[5]", "CAP_SEL_CS8[4]", "CAP_SEL_CS8[3]", "CAP_SEL_CS8[2]", "CAP_SEL_CS8[1]", "CAP_SEL_CS8[0]");
            m_dicReg["3D"] = new ADLib.SingleRegister("3D", false, false, "V_THRES_CTRL1",
                "", "", "", "AUTO_VCON[4]", "AUTO_VCON[3]", "AUTO_VCON[2]", "AUTO_VCON[1]", "AUTO_VCON[0]");
            m_dicReg["3E"] = new ADLib.SingleRegister("3E", false, false, "V_THRES_CTRL2",
                "", "", "", "INT_VCON[4]", "INT_VCON[3]", "INT_VCON[2]", "INT_VCON[1]", "INT_VCON[0]");
            m_dicReg["3F"] = new ADLib.SingleRegister("3F", true, false, "V_THRES_CTRL3",
                "", "", "", "INT_VCON_HALF[4]", "INT_VCON_HALF[3]", "INT_VCON_HALF[2]", "INT_VCON_HALF[1]", "INT_VCON_HALF[0]");
            m_dicReg["40"] = new ADLib.SingleRegister("40", true, false, "USR_CAP_CTRL",
                "", "", "", "", "", "", "rUsrCapAdj", "");
            m_dicReg["41"] = new ADLib.SingleRegister("41", true, false, "RF_NOISE_CTRL1",
                "", "", "", "", "RFBFMode", "RFHoldMode", "RFDetMode", "RFDetectEn");
            m_dicReg["42"] = new ADLib.SingleRegister("42", true, false, "RF_NOISE_CTRL2",
                "RFChNum[1]", "RFChNum[0]", "LowHighNum[1]", "LowHighNum[0]", "RFHoldTime[1]", "RFHoldTime[0]", "RFTimeOpt[1]", "RFTimeOpt[0]");
            m_dicReg["43"] = new ADLib.SingleRegister("43", true, false, "RF_NOISE_CTRL3",
                "RFLowLimit[7]", "RFLowLimit[6]", "RFLowLimit[5]", "RFLowLimit[4]", "RFLowLimit[3]", "RFLowLimit[2]", "RFLowLimit[1]", "RFLowLimit[0]");
            m_dicReg["44"] = new ADLib.SingleRegister("44", true, false, "RF_NOISE_CTRL4",
                "RFHighLimit[7]", "RFHighLimit[6]", "RFHighLimit[5]", "RFHighLimit[4]", "RFHighLimit[3]", "RFHighLimit[2]", "RFHighLimit[1]", "RFHighLimit[0]");
            m_dicReg["45"] = new ADLib.SingleRegister("45", true, false, "RF_NOISE_CTRL5",
                "", "", "", "", "", "", "", "RFDetect2En");
            m_dicReg["46"] = new ADLib.SingleRegister("46", true, false, "RF_NOISE_CTRL6",
                "RF2LowLimit[7]", "RF2LowLimit[6]", "RF2LowLimit[5]", "RF2LowLimit[4]", "RF2LowLimit[3]", "RF2LowLimit[2]", "RF2LowLimit[1]", "RF2LowLimit[0]");
            m_dicReg["47"] = new ADLib.SingleRegister("47", true, false, "RF_NOISE_CTRL7",
                "RF2HighLimit[7]", "RF2HighLimit[6]", "RF2HighLimit[5]", "RF2HighLimit[4]", "RF2HighLimit[3]", "RF2HighLimit[2]", "RF2HighLimit[1]", "RF2HighLimit[0]");
            m_dicReg["48"] = new ADLib.SingleRegister("48", true, false, "TEMP_CTRL1",
                "MaxTPDiff[7]", "MaxTPDiff[6]", "MaxTPDiff[5]", "MaxTPDiff[4]", "MaxTPDiff[3]", "MaxTPDiff[2]", "MaxTPDiff[1]", "MaxTPDiff[0]");
            m_dicReg["51"] = new ADLib.SingleRegister("51", true, false, "TEST1",
                "RefTest2Sts", "RefTest2Result", "RefTestSts", "RefTestResult", "FBSCntTResult", "", "RefTest2Start", "RefTestStart");
            m_dicReg["52"] = new ADLib.SingleRegister("52", true, false, "TEST2",
                "HRefTest2Sts", "HRefTest2Result", "HRefTestSts", "rSenTestResult", "5SecTestResult", "RFTestResult", "HRefTest2Start", "rSenTestStart");
            m_dicReg["53"] = new ADLib.SingleRegister("53", true, false, "REF_TEST_DATA",
                "RefTestData[7]", "RefTestData[6]", "RefTestData[5]", "RefTestData[4]", "RefTestData[3]", "RefTestData[2]", "RefTestData[1]", "RefTestData[0]");
            m_dicReg["54"] = new ADLib.SingleRegister("54", true, false, "TEST3",
                "JittPcntOpt[3]", "JittPcntOpt[2]", "JittPcntOpt[1]", "JittPcntOpt[0]", "JittChkPeriod[1]", "JittChkPeriod[0]", "", "JittTestStart");
            m_dicReg["55"] = new ADLib.SingleRegister("55", true, false, "JITT_NUM1",
                "JittNum[7]", "JittNum[6]", "JittNum[5]", "JittNum[4]", "JittNum[3]", "JittNum[2]", "JittNum[1]", "JittNum[0]");
            m_dicReg["56"] = new ADLib.SingleRegister("56", true, false, "JITT_NUM2",
                "", "", "", "", "", "", "JittNum_9", "JittNum_8");
            m_dicReg["57"] = new ADLib.SingleRegister("57", true, false, "",
                "", "", "", "InitBFSkipOpt", "", "", "VDropOutSel", "RFOutSel");
            m_dicReg["59"] = new ADLib.SingleRegister("59", false, false, "LOCK_OP_EN",
                "LOCK_OP_EN[1]", "", "", "", "", "", "", "LOCK_OP_EN[0]");
            m_dicReg["5A"] = new ADLib.SingleRegister("5A", false, false, "UNLOCK_BYTE",
                "UNLOCK_BYTE[7]", "UNLOCK_BYTE[6]", "UNLOCK_BYTE[5]", "UNLOCK_BYTE[4]", "UNLOCK_BYTE[3]", "UNLOCK_BYTE[2]", "UNLOCK_BYTE[1]", "UNLOCK_BYTE[0]");
            m_dicReg["5B"] = new ADLib.SingleRegister("5B", false, false, "CAP_SEL_DISPLAY",
                "CapSelDisplay", "", "", "", "", "", "", "");
            m_dicReg["5C"] = new ADLib.SingleRegister("5C", true, false, "DEAD TIME CTRL",
                "", "charge_mode", "I2C_OP_MODE", "CHGTimeOpt", "", "", "DTimeOpt[1]", "DTimeOpt[0]");
            m_dicReg["A5"] = new ADLib.SingleRegister("A5", true, false, "SCAN_CTRL",
                "ScanResult", "ScanSts", "", "", "", "", "SCAN_RST", "SCAN_TEST");
            // SetBitEnabled indexes registers by fixed keys, so it must run after every entry
            // above is added, or the indexer throws KeyNotFoundException. The login is read here
            // once, so the bit masks reflect whoever was logged in when this controller was built.
            SetBitEnabled();
            m_iTotalRegCnt = m_dicReg.Count;
            // The preserved count is taken from the finished table; GetWriteStr(false) skips the
            // same IsPreserve registers.
            m_iAdminRegCnt = m_dicReg.Values.Count(reg => reg.IsPreserve);
        }

        /// <summary>
        /// For an admin login nothing changes, and every register keeps the BitEnabled its
        /// constructor gave it. For other logins, each listed register gets a mask that is true
        /// only at positions with a bit name, while registers not listed keep their constructor
        /// value. Every call builds new arrays, so calling it again resets any later changes to
        /// these masks.
        /// </summary>
        public void SetBitEnabled()
        {
            if (Define.LoginId != Define.LoginIds.Admin)
            {
                m_dicReg["02"].BitEnabled = new bool[8] { false, false, false, true,  true,  true,  true,  true };
                m_dicReg["03"].BitEnabled = new bool[8] { false, false, false, true,  true,  true,  true,  true };
                m_dicReg["04"].BitEnabled = new bool[8] { false, false, false, true,  true,  true,  true,  true };
                m_dicReg["05"].BitEnabled = new bool[8] { false, false, false, true,  true,  true,  true,  true };
                m_dicReg["0A"].BitEnabled = new bool[8] { false, false, false, true,  true,  true,  true,  true };
                m_dicReg["0B"].BitEnabled = new bool[8] { false, false, false, true,  true,  true,  true,  true };
                m_dicReg["0C"].BitEnabled = new bool[8] { false, false, false, true,  true,  true,  true,  true };
                m_dicReg["0D"].BitEnabled = new bool[8] { false, false, false, true,  true,  true,  true,  true };
                m_dicReg["0E"].BitEnabled = new bool[8] { true,  true,  true,  true,  false, true,  true,  true };
                m_dicReg["0F"].BitEnabled = new bool[8] { false, true,  true,  true,  true,  true,  true,  true };
                m_dicReg["12"].BitEnabled = new bool[8] { false, false, false, false, true,  true,  true,  true };
                m_dicReg["13"].BitEnabled = new bool[8] { false, false, false, false, true,  true,  true,  true };
                m_dicReg["14"].BitEnabled = new bool[8] { false, false, false, false, true,  true,  true,  true };
                m_dicReg["15"].BitEnabled = new bool[8] { false, false, false, false, true,  true,  true,  true };
                m_dicReg["16"].BitEnabled = new bool[8] { false, true,  true,  true,  false, false, true,  true };
                m_dicReg["1D"].BitEnabled = new bool[8] { false, false, false, false, false, true,  true,  true };
                m_dicReg["1F"].BitEnabled = new bool[8] { false, false, false, false, false, false, true,  true };
                m_dicReg["27"].BitEnabled = new bool[8] { false, false, true,  true,  false, false, true,  true };
                m_dicReg["29"].BitEnabled = new bool[8] { true,  true,  true,  true,  false, false, false, false };
                m_dicReg["2A"].BitEnabled = new bool[8] { false, true,  true,  true,  false, true,  true,  true };
                m_dicReg["2B"].BitEnabled = new bool[8] { false, true,  true,  true,  false, true,  true,  true };
                m_dicReg["2C"].BitEnabled = new bool[8] { false, false, true,  true,  true,  true,  true,  true };
                m_dicReg["2D"].BitEnabled = new bool[8] { true,  true,  false, false, false, false, true,  true };
                m_dicReg["2E"].BitEnabled = new bool[8] { false, false, false, false, false, false, false, true };
                m_dicReg["2F"].BitEnabled = new bool[8] { true,  true,  true,  true,  false, true,  true,  true };
                m_dicReg["3D"].BitEnabled = new bool[8] { false, false, false, true,  true,  true,  true,  true };
                m_dicReg["3E"].BitEnabled = new bool[8] { false, false, false, true,  true,  true,  true,  true };
                m_dicReg["59"].BitEnabled = new bool[8] { true,  false,  false, false,  false, false, false, true };
                m_dicReg["5B"].BitEnabled = new bool[8] { true,  false,  false, false,  false, false, false, false };
            }

        }

        /// <summary>
        /// Admins count every register; other logins count the total minus the preserved ones.
        /// </summary>
        public int GetRegCntForCustomer()
        {
            // Reads the login at call time, unlike SetBitEnabled, which ran once in the
            // constructor, so a later login change alters this count but not the bit masks.
            // Example: a total of 10 with 4 preserved gives 10 for an admin and 6 otherwise.
            int result = 0;

            if (Define.LoginId == Define.LoginIds.Admin)
            {
                result = m_iTotalRegCnt;
            }
            else
            {
                result = m_iTotalRegCnt - m_iAdminRegCnt;
            }

            return result;
        }

        /// <summary>
        /// Unknown addresses are ignored with no error, and no register is added here; the lookup
        /// is case-sensitive. How the value is stored or checked is left to SingleRegister.SetVal.
        /// </summary>
        public void SetVal(string addr, string value)
        {
            if(!m_dicReg.ContainsKey(addr))
                return;

            m_dicReg[addr].SetVal(value);
        }

        /// <summary>
        /// Reads cnt fixed four-character records from data: two characters of address, then two of
        /// value. Example: cnt 2 with "0E1F0F00" sets "0E" to "1F" and "0F" to "00". An admin login
        /// adds any address not yet in the table, while for other logins an unknown address makes
        /// the indexer throw. A cnt of zero or less does nothing.
        /// </summary>
        public void SetVals(int cnt, string data)
        {
            try
            {
                for (int i = 0; i < cnt; ++i)
                {
                    // Get Info. from data
                    string addr = data.Substring(i * 4, 2);
                    // Record i starts at offset i*4, and its value at i*4+2. If data holds fewer
                    // than cnt*4 characters, Substring throws and the catch below ends the loop.
                    string val = data.Substring(i * 4 + 2, 2);

                    // Check valid register & add register if register not exist
                    if (!m_dicReg.ContainsKey(addr) && Define.LoginId == Define.LoginIds.Admin)
                    { 
                        // The new register is built from the address and value alone, with none of
                        // the names the constructor entries carry. It also raises the live Count
                        // that GetReadStr writes.
                        m_dicReg.Add(addr, new ADLib.SingleRegister(addr, val)); 
                    }

                    // Set Register
                    m_dicReg[addr].ForceSetVal(val);
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged with the arguments and swallowed: a short data string, a
                // null data with cnt above zero, or an unknown address for a non-admin login.
                // Records applied before the failing one keep their new values, and the caller
                // gets no signal.
                ADLib.SystemLog.ERROUT(string.Format("[{0}][SetVals({1},{2})]", ToString(), cnt, data));
                ADLib.SystemLog.ERROUT(ex.ToString());
            }
        }

        /// <summary>
        /// Returns "" for null, empty or unknown addresses, and also for registers built with an
        /// empty name.
        /// </summary>
        public string GetRegisterName(string addr)
        {
            if (addr == null || addr == "")
                return "";

            return m_dicReg.ContainsKey(addr) ? m_dicReg[addr].RegName : "";
        }

        /// <summary>
        /// Returns the value string as SingleRegister keeps it, or "" for null, empty or unknown
        /// addresses.
        /// </summary>
        public string GetRegisterValue(string addr)
        {
            if (addr == null || addr == "")
                return "";

            return m_dicReg.ContainsKey(addr) ? m_dicReg[addr].Value : "";
        }

        /// <summary>
        /// A missing address gives false, which callers see the same as a disabled bit. index is
        /// not range checked here. Arrays set by SetBitEnabled hold eight entries, so an index
        /// outside 0 to 7 throws IndexOutOfRangeException for those registers.
        /// </summary>
        public bool GetRegisterBitEnabled(string addr, int index)
        {
            if (addr == null || addr == "")
                return false;

            return m_dicReg.ContainsKey(addr) ? m_dicReg[addr].BitEnabled[index] : false;
        }

        /// <summary>
        /// Returns "" both for an unknown address and for a position built with an empty name.
        /// index is passed straight to BitName with no range check.
        /// </summary>
        public string GetBitName(string addr, int index)
        {
            if (addr == null || addr == "")
                return "";

            return m_dicReg.ContainsKey(addr) ? m_dicReg[addr].BitName[index] : "";
        }

        /// <summary>
        /// Emits a record count followed by Addr and Value concatenated for every register, or,
        /// when writePreserveReg is false, only for registers whose IsPreserve is false. Example:
        /// with false, two non-preserved registers "0E" holding "1F" and "0F" holding "00" give
        /// "020E1F0F00". With two-character addresses and values, the records after the count match
        /// the layout SetVals parses.
        /// </summary>
        public string GetWriteStr(bool writePreserveReg)
        {
            int count = 0;
            string registerStr = "";
            if (writePreserveReg)
            {
                foreach (KeyValuePair<string, ADLib.SingleRegister> reg in m_dicReg)
                {
                    count++;
                    registerStr += string.Format("{0}{1}", reg.Value.Addr, reg.Value.Value);
                }
            }
            else
            {
                foreach (KeyValuePair<string, ADLib.SingleRegister> reg in m_dicReg)
                {
                    if (!reg.Value.IsPreserve)
                    {   count++;
                        registerStr += string.Format("{0}{1}", reg.Value.Addr, reg.Value.Value);
                    }
                }
            }
            // X2 pads to at least two uppercase hex digits. A count above 255 gives three digits,
            // which shifts every record that follows.
            return string.Format("{0}{1}", count.ToString("X2"), registerStr);
        }

        /// <summary>
        /// Writes a header line, then one ADDR:VALUE line per register ending in \n. This covers
        /// preserved registers and ones added by SetVals, whatever the login. Example: a table
        /// holding only "0E" with "1F" gives "ADDR:VALUE\n0E:1F\n".
        /// </summary>
        public string GetFileSaveStr()
        {
            string data = "ADDR:VALUE\n";
            foreach (KeyValuePair<string, ADLib.SingleRegister> reg in m_dicReg)
            {
                data += string.Format("{0}:{1}\n", reg.Value.Addr, reg.Value.Value);
            }

            return data;
        }

        /// <summary>
        /// Builds the count of registers in the map, then every address in the map, so registers
        /// that SetVals has added are counted too. For example, a map holding only 02 and 03 gives
        /// "020203".
        /// </summary>
        public string GetReadStr()
        {
            // Unlike GetWriteStr, no preserved register is left out and the login is not checked.
            // X2 likewise grows to three digits past 255.
            string data = string.Format("{0:X2}",m_dicReg.Count);
            foreach (KeyValuePair<string, ADLib.SingleRegister> reg in m_dicReg)
            {
                data += reg.Value.Addr;
            }

            return data;
        }

        /// <summary>
        /// Exact, case-sensitive match against the table keys, including any registers SetVals has
        /// added.
        /// </summary>
        public bool HasRegister(string keyStr)
        {
            return m_dicReg.ContainsKey(keyStr);
        }
    }
}
