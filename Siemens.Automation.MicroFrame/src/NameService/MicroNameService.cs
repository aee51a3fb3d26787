/*
 * Hands out attribute values, typically names, that are unique among the objects of a scope. The
 * attribute's NameServiceScope makes that scope either the instance's parent or the micro object
 * of its host. For each attribute and scope object, a ScopeMonitor holding a StringValueSet is
 * fetched from the shared ScopePool, or created and added to it on first use. The interface calls
 * resolve the attribute, find the scope object and get the monitor. Its value set then tests or
 * builds a unique value, and SetUniqueValue also writes the result back to the instance.
 */
using System;
using Siemens.Automation.MicroFrame.CoreModel;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.MicroFrame.NameService;

namespace Siemens.Automation.MicroFrame.NameService
{
    /// <summary>
    /// Provides methods for unique naming at runtime.
    /// </summary>
    internal sealed class MicroNameService : IMicroNameService
    {
        #region Fields

        /// <summary>
        /// Cache of scope monitors, shared by every call on this service.
        /// </summary>
        private readonly ScopePool m_ScopePool;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of <see cref="MicroNameService"/>.
        /// </summary>
        public MicroNameService(ScopePool scopePool)
        {
            m_ScopePool = scopePool;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the <see cref="ValueSet"/> which contains the attribute values at <paramref name="instance"/>.
        /// </summary>
        public ValueSet GetValueSet(MicroObject instance, AttributeInfo attribute)
        {
            // Read-only lookup. Unlike the interface methods it never creates a monitor, so it
            // yields null when the pool is empty, the instance has no scope object, or no monitor
            // exists yet for this attribute and scope.
            if (m_ScopePool.IsEmpty) { return null; }
            MicroObject scopeObject = GetScopeObject(instance, attribute);
            if (scopeObject == null) { return null; }
            ScopeMonitor scopeMonitor = m_ScopePool.GetScopeMonitor(attribute, scopeObject);
            return (scopeMonitor == null) ? null : scopeMonitor.ValueSet;
        }

        object IMicroNameService.GetUniqueValue(IMicroObject scopeObject, IMicroAttributeInfo attribute, object suggestedValue)
        {
            var scope = Tools.ToImplNonNull<MicroObject>(scopeObject, "scopeObject");
            var attr = Tools.ToImplNonNull<AttributeInfo>(attribute, "attribute");
            // The caller supplies the scope object directly and no current value is passed, so
            // every value already in the scope counts as taken; with replace false the value set
            // ends unchanged.
            ScopeMonitor scopeMonitor = GetOrCreateScopeMonitor(attr, scope);
            return scopeMonitor.ValueSet.MakeUniqueValue(null, suggestedValue, false);
        }

        object IMicroNameService.GetUniqueValue(IMicroObject instance, MicroAttributeId attributeId, object suggestedValue)
        {
            MicroObject obj = Tools.ToImplNonNull<MicroObject>(instance, "instance");
            AttributeInfo attr = obj.Type.ResolveAttributeId(attributeId);
            MicroObject scopeObject = GetScopeObject(obj, attr);
            // A missing scope is an error here, whereas IsUniqueValue answers false for the same
            // case.
            if (scopeObject == null) { throw NoNameServiceScope(instance, attr.Name); }
            ScopeMonitor scopeMonitor = GetOrCreateScopeMonitor(attr, scopeObject);
            // Passing the instance's current value lets the value set ignore this object's own
            // entry, so suggesting the value it already holds is not reported as a clash.
            object currentValue = obj.GetAttribute(attr);
            return scopeMonitor.ValueSet.MakeUniqueValue(currentValue, suggestedValue, false);
        }

        bool IMicroNameService.IsUniqueValue(IMicroObject instance, MicroAttributeId attributeId, object suggestedValue)
        {
            MicroObject obj = Tools.ToImplNonNull<MicroObject>(instance, "instance");
            AttributeInfo attr = obj.Type.ResolveAttributeId(attributeId);
            MicroObject scopeObject = GetScopeObject(obj, attr);
            if (scopeObject == null) { return false; }
            ScopeMonitor scopeMonitor = GetOrCreateScopeMonitor(attr, scopeObject);
            object currentValue = obj.GetAttribute(attr);
            return scopeMonitor.ValueSet.IsUniqueValue(currentValue, suggestedValue);
        }

        object IMicroNameService.SetUniqueValue(IMicroObject instance, MicroAttributeId attributeId, object suggestedValue)
        {
            MicroObject obj = Tools.ToImplNonNull<MicroObject>(instance, "instance");
            AttributeInfo attr = obj.Type.ResolveAttributeId(attributeId);
            MicroObject scopeObject = GetScopeObject(obj, attr);
            if (scopeObject == null) { throw NoNameServiceScope(instance, attr.Name); }
            ScopeMonitor scopeMonitor = GetOrCreateScopeMonitor(attr, scopeObject);
            object currentValue = obj.GetAttribute(attr);
            // With replace set, the value set drops the current value and records the new one,
            // keeping its counts in step with the attribute written next. Example: current
            // "Motor", suggested "Motor", held by no other object in scope: the count for "Motor"
            // falls to zero, so "Motor" is returned unchanged and counted again.
            object uniqueValue = scopeMonitor.ValueSet.MakeUniqueValue(currentValue, suggestedValue, true);
            obj.SetAttribute(attr, uniqueValue);
            return uniqueValue;
        }

        private static MicroObject GetScopeObject(MicroObject instance, AttributeInfo attribute)
        {
            switch (attribute.NameServiceScope)
            {
                case NameServiceScope.Parent:
                    // An object whose local id is the host id has no parent inside the host, so
                    // the parent scope is unavailable and callers get null.
                    return instance.LocalId.IsHostId ? null : instance.GetParent();
                case NameServiceScope.Host:
                    return instance.Host.GetMicroObject();
                default:
                    throw NoNameServiceDefinition(attribute.Name);
            }
        }

        private ScopeMonitor GetOrCreateScopeMonitor(AttributeInfo attribute, MicroObject scopeObject)
        {
            // A new monitor is built and handed to the pool; an existing one is touched in the
            // pool instead of being rebuilt.
            ScopeMonitor result = m_ScopePool.GetScopeMonitor(attribute, scopeObject);
            if (result == null)
            {
                ValueSet valueSet = CreateValueSet(attribute);
                result = CreateScopeMonitor(scopeObject, valueSet);
                m_ScopePool.AddScopeMonitor(result);
            }
            else { m_ScopePool.TouchScopeMonitor(result); }
            return result;
        }

        private static ValueSet CreateValueSet(AttributeInfo attribute)
        {
            // Every attribute gets a StringValueSet, so name-service attributes must hold string
            // values or the set raises a type mismatch.
            return new StringValueSet(attribute);
        }

        private static ScopeMonitor CreateScopeMonitor(MicroObject scopeObject, ValueSet valueSet)
        {
            switch (valueSet.Attribute.NameServiceScope)
            {
                // The monitor kind follows the attribute's scope, matching the choice made in
                // GetScopeObject.
                case NameServiceScope.Parent: return new ParentScopeMonitor(scopeObject, valueSet);
                case NameServiceScope.Host: return new HostScopeMonitor(scopeObject, valueSet);
                default: throw NoNameServiceDefinition(valueSet.Attribute.Name);
            }
        }

        private static Exception NoNameServiceScope(object instance, string attributeName)
        {
            // Raises InvalidOperationException with a message naming both the attribute and the
            // instance.
            string message = string.Format("No name service scope is available for attribute '{0}' at instance '{1}'", attributeName, instance);
            throw new InvalidOperationException(message);
        }

        private static Exception NoNameServiceDefinition(string attributeName)
        {
            // Reached when the attribute's NameServiceScope is neither Parent nor Host.
            return new ArgumentException("Attribute '" + attributeName + "' has no NameService definition");
        }

        #endregion
    }
}
