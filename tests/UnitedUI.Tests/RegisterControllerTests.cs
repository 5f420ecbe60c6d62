/*
 * Checks RegisterController under both logins through its public members, and each test builds a
 * fresh controller with Login. The tests cover the editable bits per login, register counts,
 * masked edits versus forced read-back values, and the layout of the write, save and read strings.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

// Define.LoginId is static, so tests that set it must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UnitedUI.Tests
{
    public class RegisterControllerTests
    {
        /// <summary>
        /// Sets the static login before construction, so the new controller gets that login's
        /// editable bits.
        /// </summary>
        private static RegisterController Login(Define.LoginIds loginId)
        {
            Define.LoginId = loginId;
            return new RegisterController();
        }

        [Fact]
        public void RegisterMapHasTheLoginsEditableBits()
        {
            RegisterController customer = Login(Define.LoginIds.Customer);
            Assert.False(customer.GetRegisterBitEnabled("02", 0));
            Assert.True(customer.GetRegisterBitEnabled("02", 7));
            Assert.Equal("SENSITIVITY1", customer.GetRegisterName("02"));
            Assert.Equal("Sensitivity_CS01[4]", customer.GetBitName("02", 3));
            Assert.True(customer.HasRegister("02"));
            // An address outside the map yields empty names and a locked bit rather than throwing.
            Assert.Equal("", customer.GetRegisterName("99"));
            Assert.Equal("", customer.GetBitName("99", 0));
            Assert.False(customer.GetRegisterBitEnabled("99", 7));
            Assert.False(customer.HasRegister("99"));

            RegisterController admin = Login(Define.LoginIds.Admin);
            Assert.True(admin.GetRegisterBitEnabled("02", 0));
            Assert.True(admin.GetRegisterBitEnabled("02", 7));
        }

        [Fact]
        public void RegisterCountLeavesOutPreservedRegistersForCustomers()
        {
            // Preserved registers drop out of the customer's count, 31 of 63, but an admin counts
            // all of them.
            Assert.Equal(31, Login(Define.LoginIds.Customer).GetRegCntForCustomer());
            Assert.Equal(63, Login(Define.LoginIds.Admin).GetRegCntForCustomer());
        }

        [Fact]
        public void SetValChangesOnlyEditableBits()
        {
            RegisterController customer = Login(Define.LoginIds.Customer);
            // The customer mask is 1F, so (00 & ~1F) | (FF & 1F) gives 1F. The read-back below
            // forces E0 past the lock, and setting 00 then keeps E0, since only the low five bits
            // change.
            customer.SetVal("02", "FF");
            Assert.Equal("1F", customer.GetRegisterValue("02"));
            customer.SetVals(1, "02E0");
            customer.SetVal("02", "00");
            Assert.Equal("E0", customer.GetRegisterValue("02"));
            // A value that is not hex leaves the register unchanged.
            customer.SetVal("02", "GG");
            Assert.Equal("E0", customer.GetRegisterValue("02"));
            customer.SetVal("99", "FF");
            Assert.False(customer.HasRegister("99"));

            RegisterController admin = Login(Define.LoginIds.Admin);
            admin.SetVal("02", "FF");
            Assert.Equal("FF", admin.GetRegisterValue("02"));
        }

        [Fact]
        public void SetValsAppliesReadBackUntilTheFirstFailure()
        {
            TextWriter stderr = Console.Error;
            StringWriter log = new StringWriter();
            Console.SetError(log);
            try
            {
                RegisterController customer = Login(Define.LoginIds.Customer);
                customer.SetVals(2, "0E8A0F01");
                Assert.Equal("8A", customer.GetRegisterValue("0E"));
                Assert.Equal("01", customer.GetRegisterValue("0F"));
                Assert.Equal("", log.ToString());

                // 60 is not a customer register, so the batch stops there: 0E55 is never applied,
                // and the call is logged to standard error.
                customer.SetVals(2, "60120E55");
                Assert.False(customer.HasRegister("60"));
                Assert.Equal("8A", customer.GetRegisterValue("0E"));
                Assert.Contains("SetVals(2,60120E55)", log.ToString());

                // The trailing "0F" has no value, so only 0E changes.
                customer.SetVals(2, "0E330F");
                Assert.Equal("33", customer.GetRegisterValue("0E"));
                Assert.Equal("01", customer.GetRegisterValue("0F"));

                RegisterController admin = Login(Define.LoginIds.Admin);
                // For an admin, an unknown address in read-back is added with its value.
                admin.SetVals(1, "6012");
                Assert.Equal("12", admin.GetRegisterValue("60"));
            }
            finally
            {
                Console.SetError(stderr);
            }
        }

        [Fact]
        public void WriteCommandLeavesOutPreservedRegistersUnlessAskedFor()
        {
            RegisterController controller = Login(Define.LoginIds.Customer);
            string all = controller.GetWriteStr(true);
            Assert.StartsWith("3F", all);
            // The count prefix 3F is 63 in hex. Each register then takes four hex digits, address
            // and value, giving 2 + 63 * 4 = 254 characters.
            Assert.Equal(2 + 63 * 4, all.Length);

            string write = controller.GetWriteStr(false);
            // Without preserved registers the prefix is 1F, meaning 31 entries, and the preserved
            // register 16 is absent.
            Assert.StartsWith("1F", write);
            Assert.Equal(2 + 31 * 4, write.Length);
            string[] addrs = Enumerable.Range(0, 31).Select(i => write.Substring(2 + i * 4, 2)).ToArray();
            Assert.Contains("0E", addrs);
            Assert.DoesNotContain("16", addrs);
        }

        [Fact]
        public void SavedFileListsEveryRegister()
        {
            string file = Login(Define.LoginIds.Customer).GetFileSaveStr();
            // A header line comes first, then one ADDR:VALUE line per register, each ending in a
            // newline: 1 + 63 = 64 newlines.
            Assert.StartsWith("ADDR:VALUE\n02:00\n", file);
            Assert.Equal(64, file.Count(c => c == '\n'));
        }

        [Fact]
        public void ReadCommandListsEveryRegister()
        {
            // The read string is the hex count followed by the two-digit addresses.
            Assert.StartsWith("3F02030405", Login(Define.LoginIds.Customer).GetReadStr());

            RegisterController admin = Login(Define.LoginIds.Admin);
            admin.SetVals(1, "6012");
            string read = admin.GetReadStr();
            // The added register raises the count to 40, which is 64, and its address comes last.
            Assert.StartsWith("40", read);
            Assert.EndsWith("60", read);
        }
    }
}
