/*
 * Another serializable subtype of the settings store with no members of its own.
 */
using System;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.View.Control.TextualEditor.Session
{
    [Serializable]
    internal class SessionDataViewClose : SessionDataBase
    {
    }
}
