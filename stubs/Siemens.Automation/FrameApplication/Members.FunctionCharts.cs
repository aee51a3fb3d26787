// Stand-in for the engineering platform's Siemens.Automation.FrameApplication (outside host): the type whose resource
// table holds the platform's own message texts; the stand-in ships no table, so a text shows as its id.
namespace Siemens.Automation.FrameApplication
{
    public static class Resources
    {
    }
}
