/*
 * Plugs the roll-up page into the home tabs as a MEF export under the contract name
 * "IHomeTabItem", delegating state to the shared TeachingRollUpContainerVM singleton. Construction
 * tags that container with this tab's type. RefreshShow sets up the action menu if needed, then
 * shows the current menu or the roll-up page. RefreshHide hides everything in the container.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace DalviTra
{
    [Export ("IHomeTabItem", typeof(IHomeTabItem))]
    public class HomeTabTeachingRollUp : IHomeTabItem
    {
        public HomeTabTeachingRollUp() {
            // Instance creates the container on first read, and its constructor makes it
            // TeachingRollUpVM's parent menu.
            TeachingRollUpContainerVM.Instance.TabType = TabType;
        }
        public HomeTabType TabType 
        { 
            get { return HomeTabType.TeachingRollUp; } 
        }                
        public System.Windows.Controls.UserControl TabView 
        { 
            // Each read builds a fresh view.
            get { return new TeachingRollUpContainerView (); } 
        }           
        public bool IsShowing { get; set; }   
        public void RefreshShow() 
        {  
            // InitActionMenu runs only while IsInitAction is false.
            if (!TeachingRollUpContainerVM.Instance.IsInitAction)
            {
                TeachingRollUpContainerVM.Instance.InitActionMenu();
            }
            if (null != TeachingRollUpContainerVM.Instance.CurrentMenu)
            {
                TeachingRollUpContainerVM.Instance.CurrentMenu.SetPageCheck();
                TeachingRollUpContainerVM.Instance.CurrentMenu.Show(false);
            }
            else
            {
                // Used only when the container has no current menu.
                TeachingRollUpVM.Instance.Show(true);              
            }           
        }
        public void RefreshHide() 
            {     
                TeachingRollUpContainerVM.Instance.HideAll();
            }
        /// <summary>
        /// Returns null for any viewName.
        /// </summary>
        public System.Windows.Controls.UserControl GetSubView(string viewName) {   
            return null;            
        }             
    }
}
