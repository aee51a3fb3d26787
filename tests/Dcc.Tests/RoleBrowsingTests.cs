using System;
using System.IO;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.MC.Drives.Acx.Openness;
using Siemens.MC.Drives.Dcc.Openness.DccExceptions;
using Siemens.MC.Drives.Dcc.Openness.Roles;
using Xunit;

namespace Dcc.Tests
{
    /// <summary>The Openness roles from the API's own browsing: the drive object's DCC chart container as the role provider serves it.</summary>
    public class RoleBrowsingTests
    {
        private readonly PlatformHost.Host m_Host;

        public RoleBrowsingTests()
        {
            m_Host = PlatformHost.Host.Start(AppDomain.CurrentDomain.BaseDirectory, Path.Combine(Path.GetTempPath(), "Dcc.Tests", Guid.NewGuid().ToString()));
            m_Host.Run("Siemens.MC.Drives.Acx.AddDrive name=Drive_2 driveObjects:strings=Vector_1,Vector_2");
        }

        [Fact]
        public void TheApisDriveObject_HasTheFreeChartContainer_WhoseNewChartIsRefusedForTheLicence()
        {
            // As the API browses: device item -> its drive-object service -> drive object -> the DCC chart container relation.
            IBrowsable driveObject = DriveApiObject.DriveObjectContainer(m_Host.Find("Drive_2/Vector_2")).GetRelatedObjects(new[] { "DriveObjects" }).Cast<IBrowsable>().Single();
            IBrowsable container = driveObject.GetRelatedObjects(new[] { "Siemens.MC.Drives.Dcc.Openness.DccChartContainer" }).Cast<IBrowsable>().Single();
            var role = Assert.IsType<FreeChartContainerRole>(container);

            var refused = DccJobTests.Send(m_Host, role, "Common.Create", "AggregationName", "Charts", "Initializer", new System.Collections.Generic.Dictionary<string, object> { ["Name"] = "Speed" });
            Assert.IsType<DccLicenseUnavailableException>(refused.Exception);
            Assert.DoesNotContain("Speed", m_Host.Tree());
        }
    }
}
