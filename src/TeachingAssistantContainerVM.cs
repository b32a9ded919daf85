/*
 * Lazily created singleton container menu for the teaching assistant page, based on
 * HomeMenuBaseVM, that makes itself TeachingAssistantVM's parent.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace DalviTra
{
    class TeachingAssistantContainerVM : HomeMenuBaseVM
    {
        protected static TeachingAssistantContainerVM _instance;

        public static TeachingAssistantContainerVM Instance
        {
            get
            {
                return _instance ?? (_instance = new TeachingAssistantContainerVM());
            }
        }
         public TeachingAssistantContainerVM()
        {
            // Any direct construction overwrites the stored instance, so Instance returns the
            // newest object.
            _instance = this;
            TeachingAssistantVM.Instance.ParentMenu = this;            
        }
    }
}
