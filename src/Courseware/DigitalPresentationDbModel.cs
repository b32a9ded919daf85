/*
 * A local courseware record. Its scalar fields go into the record list, while three lists are
 * loaded on demand from JSON files in the record's folder. Each Reset method replaces one list
 * from its file and gives an empty list when no folder is set. SetData copies another record into
 * this one in place.
 */
using DalviTraManager;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;

namespace DalviTra.Courseware
{
    /// <summary>
    /// 本地课件记录；resource、templates、cloudResources 读自课件目录的同名文件
    /// </summary>
    public class DigitalPresentationDbModel : ICoursewareFile
    {
        public string sid { get; set; }

        public string name { get; set; }

        /// <summary>
        /// 课件目录
        /// </summary>
        public string unzip_path { get; set; }

        /// <summary>
        /// 服务器版本
        /// </summary>
        public int version { get; set; }

        /// <summary>
        /// 0 本地有改动，1 已同步
        /// </summary>
        public int is_synchro { get; set; }

        public int size { get; set; }

        public string book_id { get; set; }

        public string type { get; set; }

        public int period { get; set; }

        public int gradeid { get; set; }

        public int volume { get; set; }

        public int editionid { get; set; }

        /// <summary>
        /// JsonIgnore leaves these lists out of Newtonsoft.Json serialization, so they hold data
        /// only after a Reset method or SetData fills them.
        /// </summary>
        [JsonIgnore]
        public List<PresentationResource> resource { get; set; } = new List<PresentationResource>();

        [JsonIgnore]
        public List<TemplateImport> templates { get; set; } = new List<TemplateImport>();

        [JsonIgnore]
        public List<CloudResourceModel> cloudResources { get; set; } = new List<CloudResourceModel>();

        /// <summary>
        /// 读课件目录的 resource 文件
        /// </summary>
        public void ResetResourceInfo()
        {
            resource = ReadList<PresentationResource>("resource");
        }

        /// <summary>
        /// 读课件目录的 templateImport 文件
        /// </summary>
        public void ResetTemplatesInfo()
        {
            templates = ReadList<TemplateImport>("templateImport");
        }

        /// <summary>
        /// 读课件目录的 cloudResource 文件
        /// </summary>
        public void ResetCloudResources()
        {
            cloudResources = ReadList<CloudResourceModel>("cloudResource");
        }

        /// <summary>
        /// Leaves this record untouched when file is null, is not this type, or is this very
        /// instance. The three lists are assigned by reference, so afterwards both records share
        /// the same list objects.
        /// </summary>
        public void SetData(ICoursewareFile file)
        {
            var other = file as DigitalPresentationDbModel;
            if (other == null || other == this) return;
            sid = other.sid;
            name = other.name;
            unzip_path = other.unzip_path;
            version = other.version;
            is_synchro = other.is_synchro;
            size = other.size;
            book_id = other.book_id;
            type = other.type;
            period = other.period;
            gradeid = other.gradeid;
            volume = other.volume;
            editionid = other.editionid;
            resource = other.resource;
            templates = other.templates;
            cloudResources = other.cloudResources;
        }

        private List<T> ReadList<T>(string fileName)
        {
            // With no folder set there is nothing to read, so an empty list is returned instead of
            // building a path from a null folder.
            return string.IsNullOrEmpty(unzip_path) ? new List<T>() : FileManager.ReadList<T>(Path.Combine(unzip_path, fileName));
        }
    }
}
