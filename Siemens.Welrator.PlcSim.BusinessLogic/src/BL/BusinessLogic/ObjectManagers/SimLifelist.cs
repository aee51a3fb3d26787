/*
 * Finds simulated PLC stations on the local machine by IP address through the lifelist service.
 * FindOnlineNodes selects the single PLCSIM interface card and its TCP/IP board configuration and
 * makes that configuration active. It then starts an asynchronous scan of accessible nodes and
 * waits up to one minute for the scan's callback. Finally it keeps only the localhost station
 * nodes whose IP matches.
 */
using System.Threading;
using System.Net;
using System.Collections.Generic;
using System;
using System.Linq;
using System.Threading.Tasks;
using Siemens.Automation.DomainServices;
using Siemens.Automation.DomainModel;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.OnlineAccess.OnlineInterface;
using Siemens.Welrator.PlcSim.Common;

namespace Siemens.Welrator.PlcSim.BL.BusinessLogic.ObjectManagers
{
    public class SimLifelist
    {
        private readonly ILifelistService Lifelist;

        public SimLifelist(ILifelistService lifelist)
        {
            Lifelist = lifelist;
        }

        public async Task<List<ICoreObject>> FindOnlineNodes(IPAddress ipAddress)
        {
            var simCard = GetPlcSimInterfaceCard();
            var tcpIpConfig = GetTcpIpBoardConfiguration(simCard);
            Lifelist.SetActiveConfiguration(simCard, tcpIpConfig);
            var activeConfig = Lifelist.GetActiveConfiguration(simCard);
            var done = new ManualResetEvent(false);
            var lifelistResults = new List<ICoreObject>();

            // The callback stores the scan result in the captured list and signals the event; the
            // list is read only after the wait succeeds.
            var callback = new AsyncCallback(_ =>
            {
                lifelistResults = Lifelist.GetLifelistResult(simCard, false);
                done.Set();
            });

            Lifelist.BeginGetAccessibleNodes(activeConfig, callback, simCard, true);
            var timeout = TimeSpan.FromMinutes(1);
            // The wait runs on a pool thread so the caller is not blocked; if the minute passes
            // without a callback, the result is an empty list.
            return await Task.Run(() => done.WaitOne(timeout)) ? lifelistResults.Where(HasMatchingIp(ipAddress)).ToList() : new List<ICoreObject>();
        }

        private ICoreObject GetTcpIpBoardConfiguration(ICoreObject simCard)
        {
            using(var boardConfigurations = Lifelist.GetBoardConfigurations(simCard))
            {
                return boardConfigurations.Cast<ICoreObject>().Single(conf => conf.GetAttributes<IOamIdentification>().OamName.Contains("TCPIP"));
            }
        }

        private ICoreObject GetPlcSimInterfaceCard()
        {
            using(var localInterfaceCards = Lifelist.GetLocalInterfaceCards(false))
            {
                // As with the board configuration above, Single throws unless exactly one name
                // contains the searched text.
                return localInterfaceCards.Cast<ICoreObject>().Single(lc => lc.GetAttributes<ICoreAttributes>().Name.Contains("PLCSIM ["));
            }
        }

        private IPAddress GetIpFromLifelistNode(ICoreObject lifelistNode)
        {
            var node = Lifelist.GetOamNode(lifelistNode);
            var ethNode = node as IEthernetDiscoverNode;
            // Nodes that are not stations, or not local Ethernet nodes, give null.
            return node?.NodeType == OamNodeType.Station &&
                   ethNode?.NodeInfo == OamIeNodeInfo.LocalHost
                ? ethNode.IpStationParams.LocalIpParam.InternetProtocolAddress
                : null;
        }

        private Func<ICoreObject, bool> HasMatchingIp(IPAddress ip)
        {
            // Uses static Equals, so a null address matches every node for which no IP is found.
            return lifelistNode => Equals(GetIpFromLifelistNode(lifelistNode), ip);
        }
    }
}
