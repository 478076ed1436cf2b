/*
 * Finds view-model types by reflection, pairs each with a page type whose name is built from the
 * view model's name, and builds pages for navigation. RegisterViewMapping must run first: GetView
 * only creates pages for view models already in the map, and returns null for any other. Every
 * public navigation call builds the page on the main thread. It then hands the page and the
 * parameter to a callback that the host assigns. If that callback is unset, the call does nothing.
 */
using ZendaDex.Core.AIMSiRestClient;
using ZendaDex.Core.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ZendaDex.Core.Services
{
    public class NavigationService : INavigationService
    {
        /// <summary>
        /// The host assigns these callbacks to show the built page; each one receives the page
        /// (null when no mapping exists) together with the caller's parameter.
        /// </summary>
        public Action<ContentPage, object> NavigateToMasterView { get; set; }
        public Action<ContentPage, object> NavigateToView { get; set; }
        public Action<ContentPage, object> PushView { get; set; }
        public Action PopView { get; set; }


        /// <summary>
        /// Maps each view-model type to its page type; filled only by RegisterViewMapping.
        /// </summary>
        readonly IDictionary<Type, Type> _map = new Dictionary<Type, Type>();

        public void RegisterViewMapping(string nameSpace)
        {
            // The assembly filter compares the assembly's full name with the given prefix,
            // ignoring case, so the prefix matches the assembly name rather than a type's
            // namespace.
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.FullName.ToUpper().StartsWith(nameSpace.ToUpper(), StringComparison.OrdinalIgnoreCase))
                {
                    foreach (Type type in assembly.GetExportedTypes())
                    {
                        // Types are picked by the name of an interface they implement, not by
                        // inheriting BaseViewModel.
                        if (type.GetInterface("IBaseViewModel") != null)
                        {
                            // Every "ViewModel" in the full name is replaced, e.g.
                            // App.ViewModels.LoginViewModel -> App.Views.LoginView.
                            var tp = type.FullName.Replace(".ViewModels.", ".Views.").Replace("ViewModel", "View");
                            // Type.GetType with a bare type name only resolves types in the
                            // calling assembly or mscorlib, so views in other assemblies come back
                            // null and are skipped.
                            // A view model whose page is named XMainView (PointOfSaleViewModel ->
                            // PointOfSaleMainView) maps to it when there is no XView.
                            var tpp = Type.GetType(tp) ?? Type.GetType(tp.Substring(0, tp.Length - "View".Length) + "MainView");
                            if (tpp != null)
                            {
                                // If two view models resolve to the same key, the first one found
                                // keeps its page.
                                if (!_map.ContainsKey(type))
                                {
                                    _map.Add(type, tpp);
                                }
                            }
                        }
                    }
                }
            }
        }

        ContentPage GetView<TVM>(dynamic parameter = null) where TVM : BaseViewModel
        {
            Type viewType;
            ContentPage page = null;

            if (_map.TryGetValue(typeof(TVM), out viewType))
            {
                ConstructorInfo constructor = null;

                try
                {
                    // When no two-argument constructor exists, FirstOrDefault yields null and
                    // Invoke throws, which sends control to the catch block. An exception thrown
                    // inside the constructor also lands there.
                    constructor = viewType.GetTypeInfo()
                        .DeclaredConstructors
                        .FirstOrDefault(dc => dc.GetParameters().Count() == 2);
                    page = constructor.Invoke(new object[] { IOC.Services, parameter }) as ContentPage;
                }
                catch (Exception InvokeParametersException)
                {
                    // Fall back to the constructor that only takes the services.
                    constructor = viewType.GetTypeInfo()
                        .DeclaredConstructors
                        .FirstOrDefault(dc => dc.GetParameters().Count() == 1);
                    // If the one-argument constructor is also missing or throws, the exception
                    // leaves GetView uncaught.
                    page = constructor.Invoke(new object[] { IOC.Services }) as ContentPage;

                    IOC.Services.LogCat.Print(InvokeParametersException);
                }

                // The page's BindingContext is initialised with the same parameter after
                // construction, so a view model gets it whether or not its page accepted it.
                if (typeof(BaseViewModel).IsAssignableFrom(page?.BindingContext?.GetType()))
                {
                    ((BaseViewModel)page.BindingContext).Init(parameter);
                }
            }
            return page;
        }

        public void NavigateToMaster<TVM>(dynamic parameter = null) where TVM : BaseViewModel
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                ContentPage page = GetView<TVM>(parameter);
                NavigateToMasterView?.Invoke(page, parameter);
            });
        }

        public void NavigateTo<TVM>(dynamic parameter = null) where TVM : BaseViewModel
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                ContentPage page = GetView<TVM>(parameter);
                NavigateToView?.Invoke(page, parameter);
            });
        }

        public void Push<TVM>(dynamic parameter = null) where TVM : BaseViewModel
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                ContentPage page = GetView<TVM>(parameter);
                PushView?.Invoke(page, parameter);
            });
        }

        /// <summary>
        /// Identical to NavigateToMaster.
        /// </summary>
        public void PushToMaster<TVM>(dynamic parameter = null) where TVM : BaseViewModel
        {
            NavigateToMaster<TVM>(parameter);
        }

        /// <summary>
        /// Identical to NavigateTo.
        /// </summary>
        public void PushToRoot<TVM>(dynamic parameter = null) where TVM : BaseViewModel
        {
            NavigateTo<TVM>(parameter);
        }

        public void Pop()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                PopView?.Invoke();
            });
        }
    }
}
