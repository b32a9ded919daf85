/*
 * Plugs the teaching assistant page into the home tabs as a MEF export under the contract name
 * "IHomeTabItem", keeping all state in the shared TeachingAssistantContainerVM singleton. The
 * constructor stamps that container with this tab's type. RefreshShow sets up the action menu if
 * needed, then shows the current menu page or falls back to the assistant page. RefreshHide hides
 * the container.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace DalviTra
{
    [Export ("IHomeTabItem", typeof(IHomeTabItem))]
    public class HomeTabTeachingAssistant : IHomeTabItem
    {
        public HomeTabTeachingAssistant() {
            // Touching Instance may create the container, whose constructor makes it
            // TeachingAssistantVM's parent menu.
            TeachingAssistantContainerVM.Instance.TabType = TabType;
        }
        public HomeTabType TabType 
        { 
            get { return HomeTabType.TeachingAssistant; } 
        }                
        public System.Windows.Controls.UserControl TabView 
        { 
            // Every read returns a newly built view.
            get { return new TeachingAssistantContainerView (); } 
        }
        public bool IsShowing { get; set; }   
        public void RefreshShow() 
        {  
            // The menu is built only while IsInitAction is false.
            if (!TeachingAssistantContainerVM.Instance.IsInitAction)
            {
                TeachingAssistantContainerVM.Instance.InitActionMenu();
            }
            if (null != TeachingAssistantContainerVM.Instance.CurrentMenu)
            {
                TeachingAssistantContainerVM.Instance.CurrentMenu.SetPageCheck();
                TeachingAssistantContainerVM.Instance.CurrentMenu.Show(false);
            }
            else
            {
                // Reached only when the container has no current menu.
                TeachingAssistantVM.Instance.Show(true);              
            }           
        }
        public void RefreshHide() 
            {     
                TeachingAssistantContainerVM.Instance.HideAll();
            }
        /// <summary>
        /// No sub-views: null for every name.
        /// </summary>
        public System.Windows.Controls.UserControl GetSubView(string viewName) {   
            return null;            
        }        
    }
}
