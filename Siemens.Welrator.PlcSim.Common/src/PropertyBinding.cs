/*
 * Maps property names of one INotifyPropertyChanged source to lists of actions and runs them when
 * the source reports that property changed. The subscription starts in the constructor and ends in
 * Dispose, which also drops every binding.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using JetBrains.Annotations;

namespace Siemens.Welrator.PlcSim.Common
{
    [UsedImplicitly]
    public class PropertyBinding:IDisposable
    {
        private readonly INotifyPropertyChanged Source;
        /// <summary>
        /// Keys use ordinal, case-sensitive string equality. Each list keeps its handlers in Bind
        /// order, and they run in that order.
        /// </summary>
        private readonly Dictionary<string,List<Action>> Bindings = new Dictionary<string, List<Action>>(); 
        public PropertyBinding(INotifyPropertyChanged source)
        {
            Source = source;
            Source.PropertyChanged += TriggerHandlers;
        }

        public void Dispose()
        {
            Source.PropertyChanged -=TriggerHandlers ;
            Bindings.Clear();
        }

        private void TriggerHandlers(object sender, PropertyChangedEventArgs e)
        {
            // A null or empty property name means all properties changed, so every binding runs.
            if (string.IsNullOrEmpty(e.PropertyName))
            {
                foreach (var bound in Bindings.Values)
                {
                    foreach (var boundAction in bound)
                    {
                        boundAction();
                    }
                }
                return;
            }

            if (!Bindings.TryGetValue(e.PropertyName, out List<Action> actions))
            {
                return;
            }

            foreach (var action in actions)
            {
                action();
            }
        }

        public void Bind(string propertyName, Action handler)
        {
            if (!Bindings.ContainsKey(propertyName))
            {
                Bindings.Add(propertyName,new List<Action>());
            }
            // A handler bound twice is stored twice and runs twice per change. A null name throws
            // from the dictionary.
            Bindings[propertyName].Add(handler);
        }
    }
}
