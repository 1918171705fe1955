/*
 * Gives view models shared INotifyPropertyChanged support: a derived class calls OnPropertyChanged
 * with a property name, and any subscribed listeners are told that property changed.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace NuiKinect.ViewModels
{
        public class ViewModelBase : INotifyPropertyChanged
        {
            public event PropertyChangedEventHandler PropertyChanged;

            protected ViewModelBase()
            {
            }

            protected virtual void OnPropertyChanged(String propertyName)
            {
                // Reading the event into a local first means a subscriber detaching between the
                // null check and the call cannot cause a null invocation.
                PropertyChangedEventHandler handler = PropertyChanged;
                if (handler != null)
                    handler(this, new PropertyChangedEventArgs(propertyName));
            }

            [Conditional("DEBUG")]
            [DebuggerStepThrough]
            void VerifyPropertyName(String propertyName)
            {
                if (TypeDescriptor.GetProperties(this)[propertyName] == null)
                    throw new ArgumentException("Invalid property name: " + propertyName);
            }

        }
}
