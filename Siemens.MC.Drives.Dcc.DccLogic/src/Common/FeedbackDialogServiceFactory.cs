using Siemens.MC.Drives.Acx.BusinessLogic.Dcc.Interfaces.UI.Feedback;
using System;

namespace Siemens.MC.Drives.Dcc.DccLogic.Common
{
    /// <summary>
    /// The factory for retrieving an instance of the <see cref="IFeedbackDialogServiceWrapper"/>.
    /// </summary>
    internal static class FeedbackDialogServiceFactory
    {
        internal static IFeedbackDialogServiceWrapper Create()
        {
            // Each call returns a new FeedbackDialogHelper from the static creator delegate.
            return s_Creator.Invoke();
        }

        private static readonly Func<IFeedbackDialogServiceWrapper> s_Creator = () =>
        {
            return new FeedbackDialogHelper();
        };
    }
}
