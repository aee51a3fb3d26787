/*
 * Two load options: None has the value 0 and IgnoreInvalidObject has 1.
 */
namespace Siemens.Welrator.Testsuite.ApplicationTest.Openness.Constants
{
    public enum TCLoadOptions
    {
        None = 0,

        IgnoreInvalidObject = 1
    }
}
