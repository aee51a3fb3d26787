// Stand-in for the engineering platform's Siemens.Welrator.Lang.Model.Idents (outside host).
namespace Siemens.Welrator.Lang.Model.Idents
{
}
