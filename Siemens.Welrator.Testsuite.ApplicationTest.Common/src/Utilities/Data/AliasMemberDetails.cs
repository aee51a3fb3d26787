namespace Siemens.Welrator.Testsuite.ApplicationTest.Common.Utilities.Data
{
    /// <summary>
    /// An alias of the test case's declaration section: the PLC member it stands for, and that member's name in the
    /// form the simulator reads.
    /// </summary>
    public class AliasMemberDetails
    {
        public string AliasName { get; set; }

        public string MemberName { get; set; }

        public string SimAcceptableMemberName { get; set; }
    }
}
