using Siemens.Welrator.Testsuite.Common.Validators;
using Xunit;

namespace Testsuite.AppTest.Tests
{
    /// <summary>The name check that renaming a test case rests on (070): the errors a user can make.</summary>
    public class NameRuleTests
    {
        [Theory]
        [InlineData("")]
        [InlineData("   ")]
        [InlineData("Motor:Start")]
        public void NameThatIsEmptyBlankOrHoldsAReservedCharacterIsRefused(string name)
        {
            Assert.False(new NameValidator().IsValid(name));
        }

        [Fact]
        public void NameIsMeasuredWithoutItsOuterBlanks()
        {
            Assert.True(new NameValidator().IsValid("  " + new string('a', 125) + "  "));
            Assert.False(new NameValidator().IsValid(new string('a', 126)));
        }
    }
}
