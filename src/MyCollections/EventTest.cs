/*
 * Defines an ArrayList subclass that raises a Changed event whenever it is modified through Add,
 * Clear or the indexer setter. A listener subscribes in its constructor and unsubscribes in
 * Detach. Main runs one add and one clear, so the message prints twice.
 */
using UnityEngine;
using System.Collections;

using System;
using System.Collections;
using System.Collections.Generic;

using MyCollections;

namespace MyCollections
{
    /// <summary>
    /// Other ArrayList members such as Remove, Insert or AddRange are not overridden and so raise
    /// no Changed event.
    /// </summary>
    public class ListWithChangedEvent : ArrayList
    {
        public event EventHandler Changed;
        protected virtual void OnChanged(EventArgs e)
        {
            if (Changed != null)
                Changed(this, e);
        }
        public override int Add(object value)
        {
            int i = base.Add(value);
            OnChanged(EventArgs.Empty);

            return i;
        }
        public override void Clear()
        {
            base.Clear();
            OnChanged(EventArgs.Empty);

        }

        /// <summary>
        /// Only the setter is overridden; reads go through the inherited getter.
        /// </summary>
        public override object this[int index]
        {
            set
            {
                base[index] = value;
                OnChanged(EventArgs.Empty);

            }
        }
    }
}

namespace TestEvents
{
    class EventListener
    {
        private ListWithChangedEvent List;
        public EventListener(ListWithChangedEvent list)
        {
            List = list;

            
            List.Changed += new EventHandler(ListChanged);

        }


        private void ListChanged(object sender, System.EventArgs e)
        {
            Console.WriteLine("This is called when the event fires.");

        }

        public void Detach()
        {
            // Detach the event and delete the list   
            List.Changed -= new EventHandler(ListChanged);

            List = null;

        }
    }

    class Test
    {
        
        public static void Main()
        {
            // Create a new list.   
            ListWithChangedEvent List = new ListWithChangedEvent();

            // Create a class that listens to the list's change event.   
            EventListener Listener = new EventListener(List);

            // Add and remove items from the list.   
            List.Add("item 1");
            List.Clear();

            Listener.Detach();

        }
    }
}
