/*
 * Lazily resolves a view's view model by looking in the view's assembly for a type whose full name
 * is the view's full name plus "Model", then asking the IoC container for an instance of it. Each
 * lookup, including one that found no type, is cached in a static dictionary that every view
 * shares. The instance is kept on the base only when it is an AlnebexCoreViewModel. DisposeView
 * drops the shared cache, so the next get in any view rebuilds it, and SetInitialFocus hands focus
 * to the gamepad focus manager's start-focus target.
 */
using ZalsaTia.Services.Interfaces;
using Microsoft.Xbox.Samples.Video.Common;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Services.Navigation;
using Microsoft.Xbox.Samples.Video.UI;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace ZalsaTia.UI
{
    public class AlnebexCoreView : CoreView, IDisposableView, IDoNotRegister
    {
        /// <summary>
        /// Keyed by the view type's full name; a null value records that no matching view-model
        /// type exists, so the assembly is not searched again for that view.
        /// </summary>
        static Dictionary<string, Type> viewModelMap;

        public AlnebexCoreView()
        {
            this.NavigationCacheMode = NavigationCacheMode.Disabled;
        }

        public override CoreViewModel ViewModel
        {
            get
            {
                var viewModel = base.ViewModel;

                if (viewModel == null)
                {
                    if (viewModelMap == null)
                    {
                        viewModelMap = new Dictionary<string, Type>();
                    }

                    var viewType = this.GetType();

                    Type viewModelType = null;
                    viewModelMap.TryGetValue(viewType.FullName, out viewModelType);

                    // TryGetValue yields null both for an unseen view and for a cached miss, so
                    // ContainsKey separates them; for example, ZalsaTia.UI.ShowPivot.ShowPivotView
                    // is looked up once as ZalsaTia.UI.ShowPivot.ShowPivotViewModel.
                    if(viewModelType == null && !viewModelMap.ContainsKey(viewType.FullName))
                    {
                        viewModelType = viewType.Assembly.GetType(viewType.FullName + "Model");
                        viewModelMap[viewType.FullName] = viewModelType;
                    }

                    if (viewModelType != null)
                    {
                        viewModel = (CoreViewModel)IoC.Get(viewModelType);

                        // If the resolved type is not a AlnebexCoreViewModel the base is set to
                        // null and a new instance is resolved on every get.
                        base.ViewModel = viewModel as AlnebexCoreViewModel;
                    }
                }

                return viewModel;
            }
        }

        public virtual void DisposeView()
        {
            if (viewModelMap != null)
            {
                viewModelMap.Clear();
                // The map is static, so clearing it here affects every view, not just this one.
                viewModelMap = null;
            }
        }

        public virtual void SetInitialFocus()
        {
            Microsoft.Xbox.Samples.Video.Controls.GamePad.GamePadFocusManager.SetFocusOnStartFocus(this);
        }
    }
}
