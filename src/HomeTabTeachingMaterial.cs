/*
 * Plugs the teaching material page into the home tabs as a MEF export under the contract name
 * "IHomeTabItem", with its state held by the shared TeachingMaterialContainerVM singleton.
 * Construction records this tab's type on that container. RefreshShow sets up the action menu if
 * needed, then shows the current menu's page or, failing that, the material page. RefreshHide
 * hides the container.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace DalviTra
{
    [Export ("IHomeTabItem", typeof(IHomeTabItem))]
    public class HomeTabTeachingMaterial : IHomeTabItem
    {
        public HomeTabTeachingMaterial() {
            // Reading Instance may create the container, which also sets TeachingMaterialVM's
            // parent menu to itself.
            TeachingMaterialContainerVM.Instance.TabType = TabType;
        }
        public HomeTabType TabType 
        { 
            get { return HomeTabType.TeachingMaterial; } 
        }                
        public System.Windows.Controls.UserControl TabView 
        { 
            // A new view is built on each read.
            get { return new TeachingMaterialContainerView (); } 
        }            
        public bool IsShowing { get; set; }
        public void RefreshShow() 
        {  
            // InitActionMenu is skipped once IsInitAction is true.
            if (!TeachingMaterialContainerVM.Instance.IsInitAction)
            {
                TeachingMaterialContainerVM.Instance.InitActionMenu();
            }
            if (null != TeachingMaterialContainerVM.Instance.CurrentMenu)
            {
                TeachingMaterialContainerVM.Instance.CurrentMenu.SetPageCheck();
                TeachingMaterialContainerVM.Instance.CurrentMenu.Show(false);
            }
            else
            {
                // Fallback when the container has no current menu yet.
                TeachingMaterialVM.Instance.Show(true);              
            }           
        }
        public void RefreshHide() 
            {     
                TeachingMaterialContainerVM.Instance.HideAll();
            }
        /// <summary>
        /// Always null, whatever viewName is.
        /// </summary>
        public System.Windows.Controls.UserControl GetSubView(string viewName) {   
            return null;            
        }            
    }
}
