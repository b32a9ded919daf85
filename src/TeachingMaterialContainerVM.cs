/*
 * Lazily created singleton container menu for the teaching material page, based on HomeMenuBaseVM,
 * that makes itself TeachingMaterialVM's parent.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace DalviTra
{
    class TeachingMaterialContainerVM : HomeMenuBaseVM
    {
        protected static TeachingMaterialContainerVM _instance;

        public static TeachingMaterialContainerVM Instance
        {
            get
            {
                return _instance ?? (_instance = new TeachingMaterialContainerVM());
            }
        }
        public TeachingMaterialContainerVM()
        {
            // Constructing another instance replaces the stored one, so Instance returns the
            // newest object.
            _instance = this;
            TeachingMaterialVM.Instance.ParentMenu = this;            
        }
    }
}
