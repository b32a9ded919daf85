/*
 * Plugs the AI teaching page into the home tabs as a MEF export under the contract name
 * "IHomeTabItem", with all state kept in the shared TeachingAITeachingContainerVM singleton.
 * Construction tags that container with this tab's type. RefreshShow sets up the container's
 * action menu if needed, then shows either its current menu or the AI teaching page. RefreshHide
 * hides the whole container.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace DalviTra
{
    [Export ("IHomeTabItem", typeof(IHomeTabItem))]
    public class HomeTabTeachingAITeaching : IHomeTabItem
    {
        public HomeTabTeachingAITeaching() {
            // Reading Instance creates the container if none exists, and that constructor also
            // sets AITeachingVM.Instance.ParentMenu.
            TeachingAITeachingContainerVM.Instance.TabType = TabType;
        }
        public HomeTabType TabType 
        { 
            get { return HomeTabType.TeachingAITeaching; } 
        }                
        public System.Windows.Controls.UserControl TabView 
        { 
            // Each read builds a new view; nothing is cached here.
            get { return new TeachingAITeachingContainerView (); } 
        }              
        public bool IsShowing { get; set; }   
        public void RefreshShow() 
        {  
            // InitActionMenu runs only while IsInitAction is false.
            if (!TeachingAITeachingContainerVM.Instance.IsInitAction)
            {
                TeachingAITeachingContainerVM.Instance.InitActionMenu();
            }
            if (null != TeachingAITeachingContainerVM.Instance.CurrentMenu)
            {
                TeachingAITeachingContainerVM.Instance.CurrentMenu.SetPageCheck();
                TeachingAITeachingContainerVM.Instance.CurrentMenu.Show(false);
            }
            else
            {
                // With no current menu, the AI teaching page itself is shown.
                AITeachingVM.Instance.Show(true);              
            }           
        }
        public void RefreshHide() 
            {     
                TeachingAITeachingContainerVM.Instance.HideAll();
            }
        /// <summary>
        /// Returns null for any viewName.
        /// </summary>
        public System.Windows.Controls.UserControl GetSubView(string viewName) {   
            return null;            
        }             
    }
}
