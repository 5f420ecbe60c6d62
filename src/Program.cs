/*
 * Runs a line-based console front end over one RegisterController. The login comes from the first
 * argument and is stored before the controller is built. Each line from standard input is then
 * matched against a fixed command set and answered on standard output. Every command works on that
 * same controller, so edits made by set and readback stay visible to later list, write, read and
 * save commands. A line that matches nothing, including a known command with the wrong word count,
 * prints the usage text.
 */
using System;
using System.IO;

namespace UnitedUI
{
    /// <summary>
    /// The program's start: logs in as admin when the first argument is "admin", else as customer,
    /// then runs the commands typed on standard input, one a line, until "quit" or the end of input.
    /// </summary>
    internal static class Program
    {
        private const string USAGE = "commands: list, set ADDR VAL, read, readback CNT DATA, write, write all, save FILE, quit";

        public static void Main(string[] args)
        {
            // This must run before the next line. In the tests, a customer finds bit index 0 of
            // register 02 locked, while an admin can edit it.
            Define.LoginId = (args.Length > 0 && args[0] == "admin") ? Define.LoginIds.Admin : Define.LoginIds.Customer;
            RegisterController controller = new RegisterController();

            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                // Splitting on whitespace with empty entries dropped, then joining with single
                // spaces, lets " write   all " match "write all" exactly.
                string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                string command = string.Join(" ", words);
                int cnt;
                if (command == "list")
                {
                    Console.WriteLine(string.Format("{0} registers", controller.GetRegCntForCustomer()));
                    foreach (string addr in controller.Datas.Keys)
                    {
                        Console.WriteLine(RegisterLine(controller, addr));
                    }
                }
                else if (words.Length == 3 && words[0] == "set")
                {
                    controller.OneByteAddr = words[1];
                    controller.OneByteVal = words[2];
                    // The address and value go through the controller's properties before the
                    // edit. An unknown address adds no register, so the check below prints the
                    // miss.
                    controller.SetVal(controller.OneByteAddr, controller.OneByteVal);
                    Console.WriteLine(controller.HasRegister(controller.OneByteAddr)
                        ? RegisterLine(controller, controller.OneByteAddr)
                        : string.Format("no register {0}", controller.OneByteAddr));
                }
                else if (command == "read")
                {
                    Console.WriteLine(controller.GetReadStr());
                }
                else if (words.Length == 3 && words[0] == "readback" && int.TryParse(words[1], out cnt))
                {
                    // A count that is not a number falls through to the usage text. The data is
                    // address-and-value hex pairs, as in "0E8A0F01".
                    controller.SetVals(cnt, words[2]);
                }
                else if (command == "write" || command == "write all")
                {
                    Console.WriteLine(controller.GetWriteStr(command == "write all"));
                }
                else if (words.Length == 2 && words[0] == "save")
                {
                    File.WriteAllText(words[1], controller.GetFileSaveStr());
                }
                else
                {
                    Console.WriteLine(USAGE);
                }
            }
        }

        /// <summary>
        /// Address, register name and value, then the eight bit names from bit 7 to bit 0. An empty
        /// name shows as "-", and a locked bit stands in parentheses.
        /// </summary>
        private static string RegisterLine(RegisterController controller, string addr)
        {
            string line = string.Format("{0} {1} {2}", addr, NameOrDash(controller.GetRegisterName(addr)), controller.GetRegisterValue(addr));
            for (int i = 0; i < 8; ++i)
            {
                string bitName = NameOrDash(controller.GetBitName(addr, i));
                // For a customer, register 02 shows its first three bit names in parentheses,
                // since its top three bits are locked.
                line += string.Format(controller.GetRegisterBitEnabled(addr, i) ? " {0}" : " ({0})", bitName);
            }

            return line;
        }

        private static string NameOrDash(string name)
        {
            return name == "" ? "-" : name;
        }
    }
}
