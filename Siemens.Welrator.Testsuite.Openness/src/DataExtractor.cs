/*
 * Reads the subtype attribute through the browsable's property container; a missing container or
 * adapter, or a non-string value, yields null.
 */
using System;
namespace Siemens.Welrator.Testsuite.Openness
{
	using Siemens.Automation.Basics.Browsing;
	using Siemens.Automation.Basics.Extensions;
	using Siemens.Automation.Basics.DataBinding;
	using Siemens.Automation.ObjectFrame;

  public class DataExtractor
  {
    public String GetSubType(IBrowsable testSuiteData)
    {
      return testSuiteData.GetService<IPropertyContainer>()?["Siemens.Automation.ObjectFrame.ICoreAttributes.Subtype"]?.PropertyValue as string;
    }
  }
}
