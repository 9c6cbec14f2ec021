using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Reflection;
namespace Galdevia.ClientServices.Media
{ 
   /// <summary>
   /// Collection class that exposes the internal list of objects
   /// </summary>
   [DefaultMemberAttribute("Item")]
   class ObservableCollectionEx<T> : ObservableCollection<T>
   {
      /// <summary>
      /// Base constructor
      /// </summary>
      public ObservableCollectionEx()
         : base()
      {
      }
      /// <summary>
      /// Constructor
      /// </summary>
      /// <param name="list">Source of initial values</param>
      public ObservableCollectionEx(IEnumerable<T> list)
         : base(list)
      {
      }
      /// <summary>
      /// Clears the collection then repopulates it with specified values
      /// </summary>
      /// <param name="list">Source of values</param>
      public void Reset(IEnumerable<T> list)
      {
         // Writing to Items directly avoids one Add or Remove event per element. A single Reset
         // event, after the Count and indexer notices, follows so bindings re-read the whole list.
         // An empty source still clears the collection and raises Reset.
         CheckReentrancy();
         this.Items.Clear();

         foreach (var element in list)
         {
            this.Items.Add(element);
         }

         OnPropertyChanged(new PropertyChangedEventArgs("Count"));
         OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
         OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
      }
   }
}
