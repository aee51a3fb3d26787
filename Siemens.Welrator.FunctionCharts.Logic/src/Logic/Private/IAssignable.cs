/*
 * Gives the expression behind an assignable element and whether it is a local connector.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  internal interface IAssignable
  {
    Expression UnderlyingExpression { get; }
    
    bool IsLocalConnector { get; }
  }
}
