/*
 * Event data for deleted additional-property rows. It carries the list of removed rows and the
 * rule browsable taken from the last of them, both kept exactly as passed in.
 */
using System;
using System.Collections.Generic;

using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable
{
  public class AdditionalPropertyDeletedEventArgs : EventArgs
  {
    public IBrowsable RuleOfLastDeletedAdditionalProperty { get; }

    public IList<IBrowsable> AdditionalPropertiesDeleted { get; }

    public AdditionalPropertyDeletedEventArgs(
      IBrowsable rule,
      IList<IBrowsable> additionalPropertiesDeleted)
    {
      this.RuleOfLastDeletedAdditionalProperty = rule;
      this.AdditionalPropertiesDeleted = additionalPropertiesDeleted;
    }
  }
}
