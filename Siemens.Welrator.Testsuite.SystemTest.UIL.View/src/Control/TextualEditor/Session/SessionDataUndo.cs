/*
 * A separate serializable subtype of the settings store that adds no members of its own.
 */
using System;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Control.TextualEditor.Session
{
    [Serializable]
    internal class SessionDataUndo : SessionDataBase
    {
    }
}
