/*
 * Contract for a provider that exposes ButtonPressed and ConfirmIntellisense events. It has a
 * settable working context, controller target and search kind, plus a Keywords list of IDataAccess
 * items that has only a getter.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.Editor.Intellisense;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.View.Intellisense._Solutions
{
	internal interface ISolutionProvider
	{
		event EventHandler ButtonPressed;

		event ConfirmIntellisenseEventHandler ConfirmIntellisense;

		IWorkingContext WorkingContext { get; set; }

		IBrowsable ControllerTarget { get; set; }

		IList<IDataAccess> Keywords { get; }

		SearchKind KindOfSearch { get; set; }
	}
}
