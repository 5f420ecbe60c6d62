namespace UnitedUI
{
    /// <summary>
    /// Program-wide settings. LoginId is set before a RegisterController is made, since its
    /// constructor decides the editable bits from it.
    /// </summary>
    internal static class Define
    {
        public enum LoginIds
        {
            Customer,
            Admin
        }

        public static LoginIds LoginId = LoginIds.Customer;
    }
}
