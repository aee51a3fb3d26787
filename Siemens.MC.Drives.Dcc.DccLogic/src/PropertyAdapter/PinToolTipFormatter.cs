/*
 * Builds the tooltip text for a published pin. The text starts with the pin's parameter text and
 * name and then has one line for each IO assignment, showing the external variable or block IO
 * linked to it. The association to follow depends on whether the pin is an input or an output.
 * Unpublished pins get no tooltip.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices;
using Siemens.MC.Drives.Dcc.Common;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.MC.Drives.Dcc.DccLogic.Common;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.PropertyAdapter
{
    class PinToolTipFormatter
    {
        /// <summary>
        /// Association ids passed to GetLinkedObject to reach an assignment's linked object, one
        /// for input pins and one for output pins.
        /// </summary>
        private const int AccessInputToExternalVariableAssociation = 30503;
        private const int AccessOutputToExternalVariableAssociation = 30504;
        /// <summary>
        /// Object type ids compared against the linked object's type to decide how its line is
        /// written.
        /// </summary>
        private const int ExternalVariableTypeId = 21;
        private const int BlockIOTypeId = 27;

        private readonly PinNameFormatter m_PinNameFormatter;

        public PinToolTipFormatter(PinNameFormatter pinNameFormatter)
        {
            m_PinNameFormatter = pinNameFormatter;
        }

        /// <summary>
        /// Returns null for an unpublished pin. Otherwise the text is the parameter text, then the
        /// name, and, if IO assignments exist, a blank line followed by one line per assignment.
        /// </summary>
        internal string ExtendToolTipText(UBlockPin uBlockPin)
        {
            if (uBlockPin.IsPublished)
            {
                var builder = new StringBuilder(64);
                builder.Append(uBlockPin.ParameterText);
                builder.Append(Environment.NewLine);
                builder.Append(uBlockPin.Name);
                IEnumerable<IDomainObject> ioAssignments = uBlockPin.GetIOAssignments();
                if (ioAssignments.Any())
                {
                    builder.Append(Environment.NewLine);
                    foreach (var io in ioAssignments)
                    {
                        builder.Append(Environment.NewLine);

                        IDomainObject linkedVariable;
                        if(uBlockPin.IsInput)
                        {
                            linkedVariable = io.GetLinkedObject(AccessInputToExternalVariableAssociation);
                        }
                        else
                        {
                            linkedVariable = io.GetLinkedObject(AccessOutputToExternalVariableAssociation);
                        }

                        // An external variable is shown by its name, followed by ", " and its
                        // parameter text when that text is not empty.
                        if (linkedVariable.GetObjectType().Id == ExternalVariableTypeId)
                        {
                            UExternalVariable externalVariable = new UExternalVariable(linkedVariable);
                            builder.Append(externalVariable.Name);
                            if (!string.IsNullOrEmpty(externalVariable.ParameterText))
                            {
                                builder.Append(", " + externalVariable.ParameterText);
                            }
                        }
                        else if(linkedVariable.GetObjectType().Id == BlockIOTypeId)
                        {
                            // For a linked block IO the line holds the name formatter's text. A
                            // linked object of any other type leaves an empty line.
                            builder.Append(m_PinNameFormatter.FormatPinText());
                        }
                    }
                }

                return builder.ToString();
            }
            return null;
        }
    }
}
