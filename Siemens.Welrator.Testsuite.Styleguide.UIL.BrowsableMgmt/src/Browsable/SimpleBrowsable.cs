/*
 * Declares OnDeletion, a delegate type with no parameters and no return value, in the Browsable
 * namespace.
 */
using System.ComponentModel;
using Siemens.Automation.Basics;
using Siemens.Automation.DomainServices.Interfaces.NotificationService;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyAdapter;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.PropertyValidator;
using Siemens.Welrator.Testsuite.Common.Validators;
using Siemens.Welrator.Testsuite.Common.Validators.PrintableValidators;
using Siemens.Welrator.Testsuite.Common.Services.Notification;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.BL.WorkingContexts;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Intellisense;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.Configuration;
using Siemens.Welrator.Testsuite.Base.BL.EntityLoader.Internal;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Testsuite.Styleguide.BL.EntityLoader.Internal;
using Siemens.Welrator.Testsuite.Common.Services.TargetProvider.BL;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable
{
    /// <summary>
    /// Any method that takes no arguments and returns nothing can be assigned. Handlers combined
    /// with += run in order on invocation, and invoking a null delegate throws
    /// NullReferenceException.
    /// </summary>
    public delegate void OnDeletion();
}
