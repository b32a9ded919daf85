/*
 * Keeps a local JSON list of courseware records and moves courseware folders between that list,
 * the content server and the editor program. PresentationDbCommand reads and rewrites the whole
 * list under one static lock. The sync manager uploads a folder's four known files, or downloads
 * them plus any missing resource files. It then saves the record through PresentationDbCommand and
 * broadcasts a Messenger message carrying the book id. The classes that take a
 * DigitalCoursewareBaseVM use it only for DbPath.
 */
using DalviTraManager;
using fastJSON;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using DalviTraTools;

namespace DalviTra.Courseware
{
    /// <summary>
    /// 课件操作的共同环境：本地课件记录库
    /// </summary>
    public class DigitalCoursewareBaseVM
    {
        /// <summary>
        /// 本地课件记录库（JSON 文件）
        /// </summary>
        public string DbPath
        {
            // Built on each read, so it follows FileManager.DataFolder. The whole record list is
            // read from and written to this one file.
            get { return Path.Combine(FileManager.DataFolder, "presentations.json"); }
        }

        /// <summary>
        /// 新的本地课件记录
        /// </summary>
        /// <param name="version">版本</param>
        /// <param name="isSynchro">是否已与服务器同步</param>
        /// <param name="name">课件名</param>
        public ICoursewareFile CreateDefaultFile(int version, bool isSynchro, string name = "新建课件")
        {
            // The sid is empty and unzip_path is unset, so saving this record before either is
            // filled in appends a new entry rather than replacing one. isSynchro true stores 1,
            // false stores 0.
            return new DigitalPresentationDbModel { sid = string.Empty, name = name, version = version, is_synchro = isSynchro ? 1 : 0 };
        }
    }

    /// <summary>
    /// 本地课件记录的增改查
    /// </summary>
    public class PresentationDbCommand
    {
        /// <summary>
        /// Static, so every instance, whatever VM it wraps, serialises its reads and writes. A lock
        /// only covers threads of this process.
        /// </summary>
        private static readonly object Sync = new object();
        private readonly DigitalCoursewareBaseVM vm;

        public PresentationDbCommand(DigitalCoursewareBaseVM vm)
        {
            this.vm = vm;
        }

        public void AddOrUpdatePresentationToDb(DigitalPresentationDbModel model)
        {
            Change(model, true);
        }

        public void UpdatePresentaionToDb(DigitalPresentationDbModel model)
        {
            Change(model, false);
        }

        /// <summary>
        /// 按 sid 查记录
        /// </summary>
        /// <param name="sid">课件id</param>
        /// <param name="minVersion">版本低于它的记录视为没有</param>
        /// <param name="withResource">同时读出课件目录的资源表</param>
        public ICoursewareFile QueryPresentationById(string sid, int minVersion, bool withResource)
        {
            // The file is read afresh on each call, and the first record with an equal sid and a
            // version of at least minVersion wins. For example, a stored version 3 is found with
            // minVersion 2, but null is returned for minVersion 4.
            var record = Load().FirstOrDefault(r => r.sid == sid && r.version >= minVersion);
            if (record != null && withResource)
            {
                // The resource list is not kept in the record file, so it is reloaded from the
                // record's folder here.
                record.ResetResourceInfo();
            }
            return record;
        }

        private void Change(DigitalPresentationDbModel model, bool addMissing)
        {
            lock (Sync)
            {
                var list = Load();
                // A record matches on the same non-empty sid or the same non-empty unzip_path.
                // This lets a freshly uploaded record replace its earlier sid-less entry that has
                // the same folder. A model with neither value set never matches.
                var index = list.FindIndex(r => (!string.IsNullOrEmpty(model.sid) && r.sid == model.sid)
                                                || (!string.IsNullOrEmpty(model.unzip_path) && r.unzip_path == model.unzip_path));
                if (index >= 0)
                {
                    // The stored entry is replaced by the given object as a whole, not merged.
                    list[index] = model;
                }
                else if (addMissing)
                {
                    list.Add(model);
                }
                else
                {
                    // Nothing matched and adding is off, so the file is left unwritten.
                    return;
                }
                // Load and save run inside one lock, so two changes cannot interleave and lose an
                // entry. Monitor locks are re-entrant, so Load taking the same lock again does not
                // block.
                FileManager.SaveToFile(list, vm.DbPath);
            }
        }

        private List<DigitalPresentationDbModel> Load()
        {
            lock (Sync)
            {
                return FileManager.ReadList<DigitalPresentationDbModel>(vm.DbPath);
            }
        }
    }

    /// <summary>
    /// 课件的上传与下载
    /// </summary>
    public class CoursewareSyncManager
    {
        /// <summary>
        /// Together these files make up a courseware folder's uploaded content, and they are
        /// excluded from resource downloads.
        /// </summary>
        private static readonly string[] FileNames = { "data", "resource", "templateImport", "cloudResource" };
        private readonly DigitalCoursewareBaseVM vm;

        public CoursewareSyncManager(DigitalCoursewareBaseVM vm)
        {
            this.vm = vm;
        }

        /// <summary>
        /// 上传新课件，得到 sid
        /// </summary>
        public void SyncAdd(DigitalPresentationDbModel model, Action<bool, string> finish)
        {
            // The folder files are read before posting. Errors are not shown as tips here; they
            // only reach finish as the error text.
            HttpHelper.Post(HttpParam.AddCourseware(model.name, model.book_id, model.type, ReadFiles(model)), (result, response) =>
            {
                var package = response.GetData<CoursewarePackage>();
                model.sid = package.sid;
                Uploaded(model, package.version);
                finish?.Invoke(true, response.msg);
            }, err => finish?.Invoke(false, err), false, true);
        }

        /// <summary>
        /// 上传修改后的课件，服务器版本加一
        /// </summary>
        public void SyncChange(DigitalPresentationDbModel model, Action<bool> finish)
        {
            HttpHelper.Post(HttpParam.ChangeCourseware(model.sid, model.version, ReadFiles(model)), (result, response) =>
            {
                // Stores the version the server returns instead of computing one locally.
                Uploaded(model, response.GetData<CoursewarePackage>().version);
                finish?.Invoke(true);
            }, err => finish?.Invoke(false), false, true);
        }

        /// <summary>
        /// 按 sid 下载课件到其本地目录（文件及所有有地址的资源），保存记录
        /// </summary>
        /// <param name="file">本地记录</param>
        /// <param name="finish">完成（下载失败时本地记录不变）</param>
        /// <param name="progress">进度 0..1</param>
        public void UpdateCourseware(ICoursewareFile file, Action<ICoursewareFile> finish, Action<double> progress)
        {
            // Only DigitalPresentationDbModel records are supported; another ICoursewareFile type
            // throws InvalidCastException here.
            var model = (DigitalPresentationDbModel)file;
            HttpHelper.Post(HttpParam.GetCourseware(model.sid), (result, response) =>
            {
                var package = response.GetData<CoursewarePackage>();
                // A record without a folder, or whose folder was deleted by
                // CoursewareSyncHelper.ResetFile, gets a fresh folder from FileManager.
                if (string.IsNullOrEmpty(model.unzip_path) || !Directory.Exists(model.unzip_path))
                {
                    model.unzip_path = FileManager.CreateNewPresentationPath();
                }
                // Existing files with these names are overwritten. If writing throws inside this
                // callback, Dispatch logs the exception and finish is never called.
                foreach (var item in package.files.Where(f => FileNames.Contains(f.Key)))
                {
                    File.WriteAllText(Path.Combine(model.unzip_path, item.Key), item.Value);
                }
                model.ResetResourceInfo();
                // Fetches only resources that have a url, are not one of the four courseware
                // files, and are not already present. An existing local file is therefore kept
                // even if the server's copy changed.
                var downloads = model.resource.Where(r => !string.IsNullOrEmpty(r.url) && !FileNames.Contains(r.name)
                                                          && !File.Exists(Path.Combine(model.unzip_path, r.name))).ToList();
                // version and is_synchro change only after every download attempt has ended, so a
                // failed request leaves the stored record on its old version.
                DownloadResources(model, downloads, 0, progress, () =>
                {
                    model.version = package.version;
                    model.is_synchro = 1;
                    new PresentationDbCommand(vm).AddOrUpdatePresentationToDb(model);
                    progress?.Invoke(1);
                    Messenger.Default.Send(new MsgBase { msgId = WindowMessageType.DOWNLOAD_TAG, data = model.book_id });
                    finish?.Invoke(model);
                });
            }, err =>
            {
                // finish still runs, with the record left as it was.
                TipManager.Tips("课件下载失败");
                finish?.Invoke(model);
            }, false, true);
        }

        /// <summary>
        /// Downloads one resource at a time, starting the next one from the previous download's
        /// callback. Progress is index/(count+1): with 3 downloads it reports 0, 0.25 and 0.5, and
        /// UpdateCourseware then reports 1 once it has saved.
        /// </summary>
        private static void DownloadResources(DigitalPresentationDbModel model, List<PresentationResource> downloads, int index, Action<double> progress, Action done)
        {
            if (index >= downloads.Count)
            {
                done();
                return;
            }
            progress?.Invoke((double)index / (downloads.Count + 1));
            var resource = downloads[index];
            HttpDownloadHelper.DownloadFile(resource.url, (name, success) =>
            {
                if (success)
                {
                    // A failed download is skipped, not retried. A successful one is copied from
                    // its temp file under the resource name, replacing any file already there.
                    File.Copy(FileManager.GetTempPath(name), Path.Combine(model.unzip_path, resource.name), true);
                }
                DownloadResources(model, downloads, index + 1, progress, done);
            }, null);
        }

        /// <summary>
        /// Shared by both upload paths: stores the server version, saves the record and broadcasts
        /// MSG_UPDATE_TEACHINGAIDS_SYNC with the book id.
        /// </summary>
        private void Uploaded(DigitalPresentationDbModel model, int version)
        {
            model.version = version;
            new PresentationDbCommand(vm).AddOrUpdatePresentationToDb(model);
            Messenger.Default.Send(new MsgBase { msgId = WindowMessageType.MSG_UPDATE_TEACHINGAIDS_SYNC, data = model.book_id });
        }

        /// <summary>
        /// Files for which FileManager.ReadFile returns null are left out of the dictionary, not
        /// sent as empty.
        /// </summary>
        private static Dictionary<string, string> ReadFiles(DigitalPresentationDbModel model)
        {
            var files = new Dictionary<string, string>();
            foreach (var name in FileNames)
            {
                var content = FileManager.ReadFile(Path.Combine(model.unzip_path, name));
                if (content != null)
                {
                    files[name] = content;
                }
            }
            return files;
        }
    }

    /// <summary>
    /// 同步后的本地记录处理
    /// </summary>
    public class CoursewareSyncHelper
    {
        private readonly DigitalCoursewareBaseVM vm;

        public CoursewareSyncHelper(DigitalCoursewareBaseVM vm)
        {
            this.vm = vm;
        }

        /// <summary>
        /// 标记记录已与服务器同步
        /// </summary>
        /// <param name="model">记录</param>
        /// <param name="clearFolder">同时删除课件目录，下次打开重新下载</param>
        public void ResetFile(DigitalPresentationDbModel model, bool clearFolder)
        {
            // Clearing the folder and unzip_path makes the next UpdateCourseware create a new
            // folder and fetch everything again. The saved record can then match only by sid.
            model.is_synchro = 1;
            if (clearFolder && Directory.Exists(model.unzip_path))
            {
                Directory.Delete(model.unzip_path, true);
                model.unzip_path = null;
            }
            new PresentationDbCommand(vm).AddOrUpdatePresentationToDb(model);
        }
    }

    /// <summary>
    /// 读课件
    /// </summary>
    public class OpenPresentationManager
    {
        /// <summary>
        /// One shared instance; the class holds no state.
        /// </summary>
        public static OpenPresentationManager Instance { get; } = new OpenPresentationManager();

        /// <summary>
        /// 读课件目录的 data 文件
        /// </summary>
        public Presentation GetPresentationFromPath(string folder)
        {
            // Parsed with fastJSON. File.ReadAllText throws if the folder has no data file.
            return JSON.ToObject<Presentation>(File.ReadAllText(Path.Combine(folder, "data")));
        }
    }

    /// <summary>
    /// 课件的打开方式
    /// </summary>
    public enum CousewareOpenType
    {
        /// <summary>
        /// 从数字教辅打开
        /// </summary>
        OpenFromTh
    }

    /// <summary>
    /// 启动课件编辑器
    /// </summary>
    public static class PresentationStartManager
    {
        /// <summary>
        /// 用设置中的编辑器程序打开课件目录，然后调用 finish
        /// </summary>
        public static void StartQjExe(DigitalPresentationDbModel file, CousewareOpenType openType, Action finish)
        {
            try
            {
                // The arguments are the quoted folder followed by the enum name, e.g. OpenFromTh,
                // so a folder path with spaces stays one argument.
                Process.Start(new ProcessStartInfo(GlobalConfig.EditorPath, string.Format("\"{0}\" {1}", file.unzip_path, openType)) { UseShellExecute = false });
            }
            catch (Exception ex)
            {
                LogHelper.Log(ex);
                TipManager.Tips("课件编辑器启动失败");
            }
            // Runs whether or not the editor started, and does not wait for the editor to exit.
            finish?.Invoke();
        }
    }
}
