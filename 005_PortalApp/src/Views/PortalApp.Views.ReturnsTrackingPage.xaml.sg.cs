/*
 * Builds, in code, a horizontal DevExpress layout with Complete and Transfer buttons for each item
 * shown by a data template on ReturnsTrackingPage. Each button takes its command from the
 * BindingContext of the element named "EmployeeCoreGrid" and passes its own item as the parameter.
 * That element is searched for in the template's scope, then the page's. The root field must be
 * set before LoadDataTemplate runs.
 */
using System;
using DevExpress.Maui.Core;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;

namespace PortalApp.Views {
    
    
    /// <summary>
    /// ReturnsTrackingPage
    /// </summary>
    public partial class ReturnsTrackingPage : global::Microsoft.Maui.Controls.ContentPage {

        private sealed partial class km {
            internal ReturnsTrackingPage root;

            /// <summary>
            /// LoadDataTemplate
            /// </summary>
            internal object LoadDataTemplate() {
                DXStackLayout actionsLayout = new DXStackLayout();
                NameScope templateScope = new NameScope();
                // A fresh scope per template instance keeps names inside the template apart from
                // the page's names.
                NameScope.SetNameScope(actionsLayout, templateScope);

                actionsLayout.Orientation = StackOrientation.Horizontal;
                actionsLayout.Padding = new Thickness(2);
                actionsLayout.ItemSpacing = 4;
                actionsLayout.HorizontalOptions = LayoutOptions.Start;

                // Looked up once per instance. If neither scope has the name, FindInScopes throws
                // and the template is not built.
                object coreGrid = FindInScopes("EmployeeCoreGrid", templateScope, NameScope.GetNameScope(root));

                DXButton completeButton = new DXButton();
                completeButton.Content = "Complete";
                completeButton.CornerRadius = new CornerRadius(0);
                // The path runs through the grid's BindingContext, so the command comes from the
                // grid's context rather than from the item.
                completeButton.SetBinding(DXButtonBase.CommandProperty,
                    new Binding("BindingContext.CompleteCoreReturnCommand", source: coreGrid));
                // "." with no source binds to the button's inherited BindingContext, the item this
                // template shows.
                completeButton.SetBinding(DXButtonBase.CommandParameterProperty, new Binding("."));
                completeButton.WidthRequest = 150;
                actionsLayout.Children.Add(completeButton);

                DXButton transferButton = new DXButton();
                transferButton.Content = "Transfer";
                transferButton.CornerRadius = new CornerRadius(0);
                transferButton.SetBinding(DXButtonBase.CommandProperty,
                    new Binding("BindingContext.TransferCoreReturnCommand", source: coreGrid));
                transferButton.SetBinding(DXButtonBase.CommandParameterProperty, new Binding("."));
                transferButton.WidthRequest = 150;
                actionsLayout.Children.Add(transferButton);

                return actionsLayout;
            }

            private static object FindInScopes(string name, params INameScope[] scopes) {
                foreach (INameScope scope in scopes) {
                    // The null-conditional skips a missing scope. Scopes are checked in the order
                    // given, and the first match wins.
                    object found = scope?.FindByName(name);
                    if (found != null)
                        return found;
                }
                throw new InvalidOperationException("Can not find the object referenced by `" + name + "`");
            }
        }
    }
}
