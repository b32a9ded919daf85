/*
 * Opens the courseware that belongs to a digital teaching book. If the book has no linked
 * courseware yet, one is built from the book's page list and catalog. If it has one, the linked
 * copy is brought up to date. EditCourseware picks the path from the book's sid. With a sid, it
 * chains: page fetch, catalog fetch, download of the server copy, template refresh and
 * cloud-resource refresh. It then compares the downloaded presentation with the fetched pages and
 * catalogs, rewrites slides, catalogs and resource entries, and uploads them. Without a sid, it
 * builds a new presentation, syncs it as a new courseware and downloads it back. Network and sync
 * steps report only through callbacks, so the nesting of those callbacks is the order of work.
 */
using fastJSON;
using DalviTra.Courseware;
using DalviTraManager;
using DalviTraTools;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;

namespace DalviTra
{
    /// <summary>
    /// Has only static methods and no fields. State moves between steps in closures and in the
    /// DigitalPresentationDbModel that each callback hands to the next.
    /// </summary>
    public class DititalCoursewareManager
    {
        /// <summary>
        /// Asks the server for a share string for the courseware and draws it as a QR image. finish
        /// receives (text, image) on success. It receives (null, null) when the data is missing, is
        /// not a string, is empty, or the request fails, so callers test the first argument for
        /// null.
        /// </summary>
        public static void ShareCourseware(string coursewareId, Action<string, BitmapImage> finish)
        {
            HttpHelper.Post(HttpParam.GetPresentationGuid(coursewareId, 2), (str, model) =>
            {
                if (model.data != null)
                {
                    // An `as` cast gives null for a payload that is not a string. IsNullOrEmpty
                    // then treats that null like an empty string, so the code falls through to the
                    // (null, null) result.
                    string data = model.data as string;
                    if (!string.IsNullOrEmpty(data))
                    {
                        var img = QRCoderHelper.Create(data);
                        finish?.Invoke(data, img);
                        return;
                    }
                }
                finish?.Invoke(null, null);
            }, error =>
            {
                finish?.Invoke(null, null);
            }, false, true);
        }

        /// <summary>
        /// An empty sid or the string "0" both mean the book has no courseware yet. The two paths
        /// use the callbacks differently. On the update path, a successful load hands openFinish to
        /// OpenCourseware, and finish is not called at all. On the create path, finish(true, model)
        /// runs inside the open callback, before openFinish. On a failed load, both paths call
        /// finish(false, null) and then openFinish directly.
        /// </summary>
        public static void EditCourseware(DigitalTeachingCourseModel book, Action<bool, DigitalPresentationDbModel> finish, Action<string, double> progress, Action openFinish)
        {
            if (!string.IsNullOrEmpty(book.sid) && book.sid != "0")
            {
                UpdateCoursewareWithBookInfo(book, file =>
                {
                    if (file != null)
                    {
                        OpenCourseware(file, openFinish);
                    }
                    else
                    {
                        finish?.Invoke(false, null);
                        openFinish?.Invoke();
                    }
                }, progress);
            }
            else
            {
                CreateCourseware(book, model =>
                {
                    if (model != null)
                    {
                        OpenCourseware(model, () =>
                        {
                            finish?.Invoke(true, model);
                            openFinish?.Invoke();
                        });
                    }
                    else
                    {
                        finish?.Invoke(false, null);
                        openFinish?.Invoke();
                    }
                }, progress);
            }
        }

        #region 移动课件 点读 所有者 交接班功能 更新课件内容
        /// <summary>
        /// 数数字教辅包获取更新完整包及更新并上传
        /// </summary>
        /// <param name="book"></param>
        /// <param name="finish"></param>
        private static void UpdateCoursewareWithBookInfo(DigitalTeachingCourseModel book, Action<DigitalPresentationDbModel> finish, Action<string, double> progress)
        {
            // Each fetch or download runs inside the callback of the one before it: pages,
            // catalogs, server copy by sid, templates, then cloud resources. So by the time the
            // comparisons below run, the template and cloud steps may already have rewritten the
            // resource file in the downloaded folder. pages or catalogs arrive as null when their
            // request failed.
            GetAllBookImages(book, pages =>
            {
                GetAllCatalogs(book.id, catalogs =>
                {
                    // The book's id, type, period, grade, volume and edition are passed along.
                    // UpdateCourseware writes them over whatever the download stores in the
                    // record.
                    UpdateCourseware(book.sid, downloaded =>
                    {
                        UpdateTemplate(downloaded, templateChange =>
                        {
                            UpdateCloudResource(downloaded, cloudChange =>
                            {
                                try
                                {
                                    // The presentation is read from the folder the server copy was
                                    // unzipped into. An exception thrown while this block runs is
                                    // logged and reported as finish(null). EditCourseware treats
                                    // finish(null) as a failed load.
                                    Presentation presentation = OpenPresentationManager.Instance.GetPresentationFromPath(downloaded.unzip_path);
                                    // The checks run in a fixed priority order: page changes, then
                                    // catalog changes, then click-read changes. Only the first one
                                    // that reports a change shows a dialog. ifFixed comes from the
                                    // page check and is used in later branches only, which run
                                    // only when that check returned false.
                                    if (CheckIfPageInfoChanged(presentation, pages, out bool ifFixed, downloaded.resource))
                                    {
                                        // Accepting a page sync also rewrites the catalogs,
                                        // because catalog entries are tied to slides by natural
                                        // code. Declining still ends in finish(downloaded), so the
                                        // unchanged copy is opened.
                                        DialogManager.Show("教辅书页有变更，是否同步更新？", "同步", "跳过", (isok) =>
                                         {
                                             if (isok == ClickResult.sure)
                                             {
                                                 UpdateCoursewarePageInfo(presentation, pages, downloaded.resource);
                                                 UpdateCoursewareCatalogInfo(presentation, catalogs, downloaded.resource);
                                                 // finish is called whatever the upload result. The
                                                 // suc flag is not read, so the downloaded record is
                                                 // opened either way.
                                                 UploadCoursewareChanged(downloaded, presentation, suc => { finish?.Invoke(downloaded); }, progress);
                                             }
                                             else
                                             {
                                                 finish?.Invoke(downloaded);
                                             }
                                         });
                                    }
                                    else if (CheckIfCatalogInfoChanged(presentation, catalogs))
                                    {
                                        DialogManager.Show("教辅目录有变更，是否同步更新？", "同步", "跳过", (isok) =>
                                         {
                                             if (isok == ClickResult.sure)
                                             {
                                                 // Page data is rewritten here as well when the page
                                                 // check found slides whose stored image URL was
                                                 // empty but whose page-image media name already
                                                 // matched. That way those slides keep the URL the
                                                 // check wrote into them.
                                                 if (ifFixed)
                                                 {
                                                     UpdateCoursewarePageInfo(presentation, pages, downloaded.resource);
                                                 }
                                                 UpdateCoursewareCatalogInfo(presentation, catalogs, downloaded.resource);

                                                 UploadCoursewareChanged(downloaded, presentation, suc => { finish?.Invoke(downloaded); }, progress);
                                             }
                                             else
                                             {
                                                 finish?.Invoke(downloaded);
                                             }
                                         });
                                    }
                                    else if (CheckIfClickReadInfoChanged(presentation, pages, downloaded.resource))
                                    {
                                        DialogManager.Show("点读资源有变更，是否同步更新？", "同步", "跳过", (isok) =>
                                        {
                                            if (isok == ClickResult.sure)
                                            {
                                                UpdateClickDataInfo(presentation, pages, downloaded.resource);

                                                UploadCoursewareChanged(downloaded, presentation, suc => { finish?.Invoke(downloaded); }, progress);
                                            }
                                            else
                                            {
                                                finish?.Invoke(downloaded);
                                            }
                                        });
                                    }
                                    else if (ifFixed)
                                    {
                                        UpdateCoursewarePageInfo(presentation, pages, downloaded.resource);
                                        UploadCoursewareChanged(downloaded, presentation, suc => { finish?.Invoke(downloaded); }, progress);
                                    }
                                    else
                                    {
                                        // The template or cloud-resource step already wrote new
                                        // files into unzip_path. So the copy is uploaded even
                                        // though slides and catalogs are unchanged, and opened
                                        // without an upload when neither step changed anything.
                                        if (templateChange || cloudChange)
                                        {
                                            UploadCoursewareChanged(downloaded, presentation, suc => { finish?.Invoke(downloaded); }, progress);
                                        }
                                        else
                                        {
                                            finish?.Invoke(downloaded);
                                        }
                                    }
                                }
                                catch (Exception e)
                                {
                                    LogHelper.Log(e);
                                    finish?.Invoke(null);
                                }

                            });
                        });
                    }, progress, book.id.ToString(), book.type, book.period, book.grade_id, book.volume, book.edition_id);
                });
            });
        }

        /// <summary>
        /// 检查资源图片是否变化
        /// </summary>
        /// <param name="presentation"></param>
        /// <param name="pages"></param>
        /// <returns></returns>
        private static bool CheckIfPageInfoChanged(Presentation presentation, IList<PageModel> pages, out bool ifFixed, IList<PresentationResource> resourceList)
        {
            // Compares pages with slides by position. When either list is null, it returns false
            // without comparing. These count as a change: a different count, or at the same index
            // a different page id, natural code, or manual code against the slide name. For a page
            // that has an image URL, these also count: a slide with no shapes, or a slide with a
            // stored URL that differs from the page's URL or has no entry in resourceList.
            ifFixed = false;
            if (presentation.slides != null && pages != null)
            {
                // Example: 12 pages and 11 slides gives true at once. Reordering two pages with
                // the same count gives true at the first index whose page id no longer matches.
                if (pages.Count != presentation.slides.Count)
                {
                    return true;
                }
                for (int i = 0; i < pages.Count; i++)
                {
                    if (pages[i].page_id != presentation.slides[i].PageId)
                    {
                        return true;
                    }

                    if (pages[i].natural_code != presentation.slides[i].NaturalCode)
                    {
                        return true;
                    }

                    if (pages[i].manual_code != presentation.slides[i].name)
                    {
                        return true;
                    }

                    // A page without an image URL skips every image test, so a blank page only
                    // needs matching ids, codes and name.
                    if (!string.IsNullOrEmpty(pages[i].image_url))
                    {
                        if (presentation.slides[i].shapes.Count == 0)
                        {
                            return true;
                        }
                        if (!string.IsNullOrEmpty(presentation.slides[i].PageImageUrl))
                        {
                            if (presentation.slides[i].PageImageUrl != pages[i].image_url)
                            {
                                return true;
                            }

                            // An image URL that matches but has no resource entry with that url
                            // still counts as a change. Without that entry, the image file is not
                            // listed in the resource file.
                            var cloudResource = resourceList.FirstOrDefault(t => t.url == pages[i].image_url);
                            if (cloudResource == null)
                            {
                                return true;
                            }
                        }
                        else
                        {
                            // This check also writes into the presentation: a slide without a
                            // stored URL is given the page's URL here. Example: page 3 has URL U,
                            // slide 3 has none, and slide 3's page-image media name equals Md5(U).
                            // Slide 3 now holds U, ifFixed becomes true, and the loop goes on. A
                            // different media name returns true instead.
                            presentation.slides[i].PageImageUrl = pages[i].image_url;
                            if (presentation.slides[i].DititalPageImageShapeMediaName != DataHelper.Md5(pages[i].image_url))
                            {
                                return true;
                            }
                            else
                            {
                                //修改业务：资源名随路径一同变化，PageImageUrl为空
                                ifFixed = true;
                            }
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 检查资源目录是否变化
        /// </summary>
        /// <param name="presentation"></param>
        /// <param name="catalogs"></param>
        /// <returns></returns>
        private static bool CheckIfCatalogInfoChanged(Presentation presentation, IList<ReadCatalogModel> catalogs)
        {
            // Returns false when the slides or the fetched catalogs are null. Otherwise it
            // compares catalogs by position on natural code, parent id, unit-node flag and
            // content. The same entries in a different order therefore count as a change.
            if (presentation.slides != null && catalogs != null)
            {
                if (presentation.catalogs.Count != catalogs.Count)
                {
                    return true;
                }
                for (int i = 0; i < catalogs.Count; i++)
                {
                    if (catalogs[i].natural_code != presentation.catalogs[i].natural_code)
                    {
                        return true;
                    }
                    if (catalogs[i].parent_id != presentation.catalogs[i].parent_id)
                    {
                        return true;
                    }
                    if (catalogs[i].if_unit_node != presentation.catalogs[i].if_unit_node)
                    {
                        return true;
                    }
                    if (catalogs[i].content != presentation.catalogs[i].content)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 检查点读资源是否变化
        /// </summary>
        /// <param name="presentation"></param>
        /// <param name="pages"></param>
        /// <param name="resourceList"></param>
        /// <returns></returns>
        private static bool CheckIfClickReadInfoChanged(Presentation presentation, IList<PageModel> pages, IList<PresentationResource> resourceList)
        {
            // Matches each page to a slide by page id, not by position. These count as a change: a
            // missing slide, a slide without a page-image shape, or a shape that is not click-read
            // while the page has click data. A page without click data never counts as a change
            // here, even on a click-read shape.
            foreach (var page in pages)
            {
                var slide = presentation.slides.FirstOrDefault(r => r.PageId == page.page_id);
                if (slide == null)
                {
                    return true;
                }
                else
                {
                    var shape = slide.shapes.FirstOrDefault(o => o.tag == MediaTags.DititalPageImage);
                    if (shape == null)
                    {
                        return true;
                    }
                    if (!(shape.extensionStyle is ReadingExtStyle))
                    {
                        if (page.click_data != null && page.click_data.Count > 0)
                        {
                            return true;
                        }
                    }
                    // Between two click-read sides, a change is reported only when the number of
                    // click entries differs and at least one of the page's audio URLs has no
                    // resource entry. Example: the slide holds 2 entries and the page 3. If all 3
                    // audio URLs are already resources, the result is no change. Equal counts with
                    // different contents are also treated as unchanged.
                    if (page.click_data != null && page.click_data.Count > 0
                        && shape.extensionStyle is ReadingExtStyle readExt
                        && readExt.pageInfo.click_data.Count != page.click_data.Count)
                    {
                        foreach (var read in page.click_data)
                        {
                            if (resourceList.Count(o => o.url == read.audio_url) == 0)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 更新页面信息
        /// </summary>
        /// <param name="presentation"></param>
        /// <param name="pages"></param>
        /// <param name="resourceList"></param>
        private static void UpdateCoursewarePageInfo(Presentation presentation, IList<PageModel> pages, IList<PresentationResource> resourceList)
        {
            // Rebuilds the slide list in page order and reuses old slides where it can. Null pages
            // leaves the presentation as it was. The timestamp is put on every resource entry this
            // call adds.
            if (pages == null)
            {
                return;
            }
            var timestamp = (int)TimeHelper.GetTimeStamp(true);
            // Uses the height of the first slide that has a page-image shape. That height is the
            // fallback for new page shapes whose page has no width or height. It stays 0 when no
            // slide has one.
            var pageHeight = 0.0;
            foreach (var slide in presentation.slides)
            {
                if (slide.DititalPageImageShape != null)
                {
                    pageHeight = slide.DititalPageImageShape.shapeStyle.Height;
                    break;
                }
            }

            // Keeps the slide that was open so lastPageIndex can follow it after reordering.
            // lastPageIndex must be a valid index into the old list here.
            var currentSlide = presentation.slides[presentation.lastPageIndex];
            var oldSlides = presentation.slides;

            // oldSlides still refers to the previous collection. Each reused slide is removed from
            // it, so an old slide can be matched by one page only. Slides left in it at the end
            // are dropped.
            presentation.slides = new System.Collections.ObjectModel.ObservableCollection<Slide>();

            foreach (var page in pages)
            {
                var isRealyBlank = string.IsNullOrEmpty(page.image_url);
                var imageName = DataHelper.Md5(page.image_url);
                page.image_local_path = imageName;
                // Old slides are matched by page id first, then by stored image URL. A page that
                // has an image is then matched by page-image media name equal to the MD5 of its
                // URL. A page with no match gets a fresh blank slide.
                var slide = oldSlides.FirstOrDefault(t => t.PageId == page.page_id);
                if (slide == null)
                {
                    slide = oldSlides.FirstOrDefault(t => !string.IsNullOrEmpty(t.PageImageUrl) && t.PageImageUrl == page.image_url);
                }
                if (slide == null && !isRealyBlank)
                {
                    slide = oldSlides.FirstOrDefault(t => t.DititalPageImageShapeMediaName == imageName);
                }

                if (slide == null)
                {
                    slide = SlideFactory.BlankSlide();
                    slide.name = page.manual_code;
                }
                else
                {
                    slide.name = page.manual_code;
                    oldSlides.Remove(slide);
                }
                presentation.slides.Add(slide);
                slide.PageId = page.page_id;
                slide.NaturalCode = page.natural_code;
                if (!isRealyBlank)
                {
                    // An existing thumbnail is kept here. It is replaced later only when the
                    // image's resource entry has to be added or have its URL changed.
                    if (string.IsNullOrEmpty(slide.thumbnailPath))
                    {
                        slide.thumbnailPath = imageName;
                    }
                    slide.PageImageUrl = page.image_url;
                    var shape = slide.DititalPageImageShape;
                    // A reused slide that had no page-image shape, or a new slide, gets one
                    // created from the page and placed at the front of its shape list.
                    if (shape == null)
                    {
                        shape = CreateDititalImageOrReadingShape(page, page.manual_code);
                        slide.shapes.Insert(0, shape);
                        var realHeight = pageHeight;
                        // Scales the page to the presentation width. Example: width 600 and a
                        // 1200x1800 page give 600/1200*1800 = 900. The rect is then (-300, -450,
                        // 600, 900), centred on the origin. A page with width or height 0 uses the
                        // fallback height.
                        if (page.width != 0 && page.height != 0)
                        {
                            realHeight = (float)presentation.width / page.width * page.height;
                        }
                        shape.shapeStyle.SetRect(-presentation.width / 2, -realHeight / 2, presentation.width, realHeight);
                    }

                    // A picture page shape whose page now has click data becomes a click-read
                    // shape that carries the page. Without click data, its media is set to the
                    // current image name. A click-read shape only has its page data replaced and
                    // stays click-read even when the page lost its click data.
                    if (shape.shapeType == ShapeType.Picture)
                    {
                        if (page.click_data != null && page.click_data.Count > 0)
                        {
                            //非教辅课件添加点读
                            shape.shapeType = ShapeType.Reading;
                            shape.extensionStyle = new ReadingExtStyle { pageInfo = page };
                        }
                        else
                        {
                            //非教辅课件添加有点读转为无点读
                            shape.media = imageName;
                        }
                    }
                    else if (shape.shapeType == ShapeType.Reading)
                    {
                        (shape.extensionStyle as ReadingExtStyle).pageInfo = page;
                    }

                    // Resource entries are keyed by the MD5 name. A missing entry is added with
                    // the fixed size 2048, and a stale entry has its URL updated. Either case
                    // points the thumbnail at the image name.
                    var imageResource = resourceList.FirstOrDefault(t => t.name == imageName);
                    if (imageResource == null)
                    {
                        resourceList.Add(new PresentationResource { name = imageName, url = page.image_url, update_time = timestamp, size = 2048 });
                        slide.thumbnailPath = imageName;
                    }
                    else if (imageResource.url != page.image_url)
                    {
                        imageResource.url = page.image_url;
                        slide.thumbnailPath = imageName;
                    }

                    // Each non-empty audio URL gets a local name from its MD5 and a resource entry
                    // with the fixed size 100. An entry that exists under that name has its URL
                    // updated.
                    if (page.click_data != null && page.click_data.Count > 0)
                    {
                        foreach (var click in page.click_data)
                        {
                            if (!string.IsNullOrEmpty(click.audio_url))
                            {
                                click.audio_local_path = DataHelper.Md5(click.audio_url);
                                var readingResource = resourceList.FirstOrDefault(t => t.name == click.audio_local_path);
                                if (readingResource == null)
                                {
                                    resourceList.Add(new PresentationResource { name = click.audio_local_path, url = click.audio_url, update_time = timestamp, size = 100 });
                                }
                                else if (readingResource.url != click.audio_url)
                                {
                                    readingResource.url = click.audio_url;
                                }
                            }
                        }
                    }
                }

            }

            // IndexOf returns -1 when the slide that was open was dropped, and the open page then
            // falls back to the first slide.
            var lastPageIndex = presentation.slides.IndexOf(currentSlide);
            if (lastPageIndex == -1)
            {
                lastPageIndex = 0;
            }
            presentation.lastPageIndex = lastPageIndex;

            // After this update, the entries named data and resource, which share names with the
            // files UploadCoursewareChanged writes, have their url cleared. The other two updaters
            // do the same.
            foreach (var resourceFile in resourceList)
            {
                if (resourceFile.name == "data" || resourceFile.name == "resource")
                {
                    resourceFile.url = "";
                }
            }
        }

        private static void UpdateCoursewareCatalogInfo(Presentation presentation, List<ReadCatalogModel> catalogs, IList<PresentationResource> resourceList)
        {
            // Null catalogs leaves everything unchanged. An empty list clears the presentation's
            // catalogs. The new collection holds the same catalog objects, so setting slide_id
            // below also changes the caller's list.
            if (catalogs == null)
            {
                return;
            }
            presentation.catalogs = new System.Collections.ObjectModel.ObservableCollection<ReadCatalogModel>(catalogs);
            //刷新资料目录对应页
            foreach (var slide in presentation.slides)
            {
                // Each slide gives its id to every catalog entry with the same natural code. When
                // several slides share a code, the last of them in slide order wins. Entries with
                // no matching slide keep the slide_id they already had.
                var slideCatalogs = catalogs.FindAll(t => t.natural_code == slide.NaturalCode);
                if (slideCatalogs != null)
                {
                    foreach (var item in slideCatalogs)
                    {
                        item.slide_id = slide.id;
                    }
                }
            }

            foreach (var resourceFile in resourceList)
            {
                if (resourceFile.name == "data" || resourceFile.name == "resource")
                {
                    resourceFile.url = "";
                }
            }
        }
        /// <summary>
        /// 更新点读资源信息
        /// </summary>
        /// <param name="presentation"></param>
        /// <param name="pages"></param>
        /// <param name="resourceList"></param>
        private static void UpdateClickDataInfo(Presentation presentation, IList<PageModel> pages, IList<PresentationResource> resourceList)
        {
            // Unlike the page update, this matches slides by natural code and leaves slide order
            // and count alone. Pages with no matching slide are skipped completely.
            var timestamp = (int)TimeHelper.GetTimeStamp(true);
            var oldSlides = presentation.slides;
            foreach (var page in pages)
            {
                var slide = oldSlides.FirstOrDefault(t => t.NaturalCode == page.natural_code);
                if (slide != null)
                {
                    var shape = slide.shapes.FirstOrDefault(r => r.tag == MediaTags.DititalPageImage);
                    if (page.click_data != null && page.click_data.Count > 0)
                    {
                        foreach (var click in page.click_data)
                        {
                            if (!string.IsNullOrEmpty(click.audio_url))
                            {
                                click.audio_local_path = DataHelper.Md5(click.audio_url);
                                var readingResource = resourceList.FirstOrDefault(t => t.name == click.audio_local_path);
                                if (readingResource == null)
                                {
                                    resourceList.Add(new PresentationResource { name = click.audio_local_path, url = click.audio_url, update_time = timestamp, size = 100 });
                                }
                                else if (readingResource.url != click.audio_url)
                                {
                                    readingResource.url = click.audio_url;
                                }
                            }
                        }
                    }
                    // A found page-image shape becomes click-read only when the page has click
                    // data. Its media is cleared, and an empty extension style is created when
                    // none exists. An extension style of another type is kept, and no page data is
                    // set on it.
                    if (shape != null && page.click_data != null && page.click_data.Count > 0)
                    {
                        //非教辅课件添加点读
                        shape.shapeType = ShapeType.Reading;
                        shape.media = null;
                        if (shape.extensionStyle == null)
                        {
                            shape.extensionStyle = new ReadingExtStyle();
                        }
                        if (shape.extensionStyle is ReadingExtStyle style)
                        {
                            style.pageInfo = page;
                        }
                    }

                    // The page image's resource entry is added or updated the same way as in
                    // UpdateCoursewarePageInfo, and the thumbnail is moved to the image name only
                    // in those cases.
                    var imageName = DataHelper.Md5(page.image_url);
                    page.image_local_path = imageName;
                    var pageImage = resourceList.FirstOrDefault(t => t.name == imageName);
                    if (pageImage == null)
                    {
                        resourceList.Add(new PresentationResource { name = imageName, url = page.image_url, update_time = timestamp, size = 2048 });
                        slide.thumbnailPath = imageName;
                    }
                    else if (pageImage.url != page.image_url)
                    {
                        pageImage.url = page.image_url;
                        slide.thumbnailPath = imageName;
                    }
                }
            }
            foreach (var resourceFile in resourceList)
            {
                if (resourceFile.name == "data" || resourceFile.name == "resource")
                {
                    resourceFile.url = "";
                }
            }
        }

        /// <summary>
        /// 更新教辅课件
        /// </summary>
        /// <param name="model"></param>
        /// <param name="presentation"></param>
        /// <param name="finish"></param>
        private static void UploadCoursewareChanged(DigitalPresentationDbModel model, Presentation presentation, Action<bool> finish, Action<string, double> progress)
        {
            // Writes the edited presentation and model.resource into unzip_path as the files data
            // and resource. It then marks the record as not synced (is_synchro 0) and stores it
            // before pushing the change.
            var dataName = Path.Combine(model.unzip_path, "data");
            FileManager.SaveToFile(presentation, dataName, true);
            var resourceName = Path.Combine(model.unzip_path, "resource");
            FileManager.SaveToFile(model.resource, resourceName);
            model.is_synchro = 0;
            var coursewareVM = new DigitalCoursewareBaseVM();
            new PresentationDbCommand(coursewareVM).AddOrUpdatePresentationToDb(model);
            // When the push succeeds, the server copy is downloaded again by sid with the record's
            // own book metadata. finish(true) then means that download returned a record. A failed
            // push gives finish(false) with no download.
            new CoursewareSyncManager(coursewareVM).SyncChange(model, success =>
            {
                if (success)
                {
                    new CoursewareSyncHelper(coursewareVM).ResetFile(model, false);
                    UpdateCourseware(model.sid, downloaded => { finish?.Invoke(downloaded != null); }, progress, model.book_id, model.type, model.period, model.gradeid, model.volume, model.editionid);
                }
                else
                {
                    finish?.Invoke(false);
                }
            });
        }

        #endregion



        #region 无sid的booksID获取新建课件并上传

        /// <summary>
        /// 数字教辅包获取完整包复制替换并上传
        /// </summary>
        /// <param name="book"></param>
        /// <param name="finish"></param>
        private static void CreateCourseware(DigitalTeachingCourseModel book, Action<DigitalPresentationDbModel> finish, Action<string, double> progress)
        {
            // An empty or missing page list ends with finish(null) and a tip, before anything is
            // created locally or on the server.
            GetAllBookImages(book, pages =>
            {
                if (pages == null || pages.Count == 0)
                {
                    finish?.Invoke(null);
                    TipManager.Tips("当前数字教辅无资源，请去版飞跃后台添加");
                    return;
                }
                // The first page's image is downloaded only to measure the page. A failed download
                // keeps the defaults of 600 by 1300.
                HttpDownloadHelper.DownloadFile(pages[0].image_url, (name, imagesuccess) =>
                {
                    int pageWidth = 600;
                    int pageHeight = 1300;
                    if (imagesuccess)
                    {
                        var bitmap = ImageCacheHelper.GetDistBitmapImage(FileManager.GetTempPath(name), 600);
                        // Example: a decoded width of 600 and a Height of 850 give 600 by 850. A
                        // Height of 600 or less gives 1100 instead of the measured value, and a
                        // decoded width of 0 gives 600.
                        pageWidth = bitmap.DecodePixelWidth > 0 ? bitmap.DecodePixelWidth : 600;
                        pageHeight = bitmap.Height > 600 ? Convert.ToInt32(bitmap.Height) : 1100;
                    }
                    GetAllCatalogs(book.id, catalogs =>
                    {

                        book.DownLoadState = "2";

                        var coursewareVM = new DigitalCoursewareBaseVM();
                        // A new local record is made with the book name, id and type, and a fresh
                        // folder. The built presentation and its resource list are saved there
                        // before the record is stored and pushed.
                        var dbModel = coursewareVM.CreateDefaultFile(0, false, book.name) as DigitalPresentationDbModel;
                        dbModel.book_id = book.id.ToString();
                        dbModel.type = book.type;
                        dbModel.unzip_path = FileManager.CreateNewPresentationPath();
                        var presentation = GerPresentation(pages, catalogs, pageWidth, pageHeight, out List<PresentationResource> resources, out int size);
                        var dataName = Path.Combine(dbModel.unzip_path, "data");
                        FileManager.SaveToFile(presentation, dataName, true);
                        var resourceName = Path.Combine(dbModel.unzip_path, "resource");
                        FileManager.SaveToFile(resources, resourceName);
                        dbModel.size = size;
                        new PresentationDbCommand(coursewareVM).AddOrUpdatePresentationToDb(dbModel);
                        // SyncAdd pushes the new courseware. On success, UpdateCourseware runs
                        // with dbModel.sid as read after the push. On failure, finish(null) runs
                        // and msg is not read.
                        new CoursewareSyncManager(coursewareVM).SyncAdd(dbModel, (success, msg) =>
                        {
                            if (success)
                            {
                                new CoursewareSyncHelper(coursewareVM).ResetFile(dbModel, false);
                                UpdateCourseware(dbModel.sid, downloaded => { finish?.Invoke(downloaded); }, progress, book.id.ToString(), book.type, book.period, book.grade_id, book.volume, book.edition_id);
                            }
                            else
                            {
                                finish?.Invoke(null);
                            }
                        });
                    });
                }, null);
            });
        }

        private static void CreateDefultCourseMethod(DigitalTeachingCourseModel book, Action<DigitalPresentationDbModel> finish, Action<string, double> progress)
        {
            // Follows the same create, store, push and download flow as CreateCourseware, but
            // without pages: no page size is measured and the data and resource files are written
            // from null.
            GetAllCatalogs(book.id, catalogs =>
            {

                book.DownLoadState = "2";

                var coursewareVM = new DigitalCoursewareBaseVM();
                var dbModel = coursewareVM.CreateDefaultFile(0, false, book.name) as DigitalPresentationDbModel;
                dbModel.book_id = book.id.ToString();
                dbModel.type = book.type;
                dbModel.unzip_path = FileManager.CreateNewPresentationPath();
                var dataName = Path.Combine(dbModel.unzip_path, "data");
                FileManager.SaveToFile(null, dataName, true);
                var resourceName = Path.Combine(dbModel.unzip_path, "resource");
                FileManager.SaveToFile(null, resourceName);
                new PresentationDbCommand(coursewareVM).AddOrUpdatePresentationToDb(dbModel);
                new CoursewareSyncManager(coursewareVM).SyncAdd(dbModel, (success, msg) =>
                {
                    if (success)
                    {
                        new CoursewareSyncHelper(coursewareVM).ResetFile(dbModel, false);
                        UpdateCourseware(dbModel.sid, downloaded => { finish?.Invoke(downloaded); }, progress, book.id.ToString(), book.type, book.period, book.grade_id, book.volume, book.edition_id);
                    }
                    else
                    {
                        finish?.Invoke(null);
                    }
                });
            });
        }

        #endregion

        #region 从版飞跃获取课件文件进行替换操作
        /// <summary>
        /// 根据传入sid更新或创建数字教辅课件（有account_id等交换信息及资源，无图片资源数据）
        /// </summary>
        /// <param name="sid"></param>
        private static void UpdateCourseware(string sid, Action<DigitalPresentationDbModel> finish, Action<string, double> progress, string bookId = "", string book_Type = "", int period = 0, int gradeid = 0, int volume = 0, int editionid = 0)
        {
            // Looks up the local record by sid. When there is none, it stores a record with
            // version 1, is_synchro 1, this sid and the given book metadata, so the sync manager
            // has a record to fill.
            var coursewareVM = new DigitalCoursewareBaseVM();
            ICoursewareFile courseware = new PresentationDbCommand(coursewareVM).QueryPresentationById(sid, -1, false);
            if (courseware == null)
            {
                var presentation = coursewareVM.CreateDefaultFile(0, false) as DigitalPresentationDbModel;
                presentation.version = 1;
                presentation.is_synchro = 1;
                presentation.sid = sid;
                presentation.book_id = bookId;
                presentation.type = book_Type;
                presentation.period = period;
                presentation.gradeid = gradeid;
                presentation.volume = volume;
                presentation.editionid = editionid;
                new PresentationDbCommand(coursewareVM).AddOrUpdatePresentationToDb(presentation);
                courseware = presentation;
            }
            // The download runs through a separate view model. When it ends, the loading overlay
            // is hidden and the record is read again.
            new CoursewareSyncManager(new DigitalCoursewareBaseVM()).UpdateCourseware(courseware, obj =>
            {
                LoadingManager.Hide();
                var model = new PresentationDbCommand(new DigitalCoursewareBaseVM()).QueryPresentationById(courseware.sid, 0, true) as DigitalPresentationDbModel;
                // The book metadata passed in is written over whatever the download stored, and
                // saved. Callers that omit it store an empty book id and zeros. SetData then
                // copies the record into the object returned to finish.
                model.book_id = bookId;
                model.type = book_Type;
                model.period = period;
                model.gradeid = gradeid;
                model.volume = volume;
                model.editionid = editionid;
                new PresentationDbCommand(coursewareVM).UpdatePresentaionToDb(model);
                courseware.SetData(model);
                finish?.Invoke(courseware as DigitalPresentationDbModel);
            },
            pro =>
            {
                // pro is a fraction. Example: 0.37 gives "37%" to progress along with 0.37, and
                // the overlay shows the same 37 percent.
                string proStr = string.Format("{0}%", (int)(pro * 100));
                progress?.Invoke(proStr, pro);
                LoadingManager.Show(string.Format("正在打开教辅课件，请等待...{0}%", (int)(pro * 100)));
            });
        }

        private static void OpenCourseware(DigitalPresentationDbModel file, Action finish)
        {
            // Hands the record to PresentationStartManager.StartQjExe with the open type
            // OpenFromTh. finish runs only from that call's callback.
            PresentationStartManager.StartQjExe(file, CousewareOpenType.OpenFromTh, () =>
            {
                finish?.Invoke();
            });
        }
        #endregion

        #region 数据转换
        /// <summary>
        /// 将获取到的图片数据转为模型数据
        /// </summary>
        /// <param name="pages"></param>
        /// <returns></returns>
        private static Presentation GerPresentation(List<PageModel> pages, List<ReadCatalogModel> catalogs, int pageWidth, int pageHeight, out List<PresentationResource> resources, out int size)
        {
            // Builds a presentation with one blank grey slide per page, in page order, at a fixed
            // width of 600. The ratio comes from the measured page size: 600 by 1300 gives about
            // 0.4615. A size that is not positive gives 0.5625.
            var timestamp = (int)TimeHelper.GetTimeStamp(true);
            var presentation = new Presentation();
            var resourceList = new List<PresentationResource>();
            presentation.version = GlobalConfig.PresentationVersion;
            presentation.width = 600;
            if (pageWidth > 0 && pageHeight > 0)
            {
                presentation.ratio = (float)pageWidth / pageHeight;
            }
            else
            {
                presentation.ratio = 0.5625f;
            }
            presentation.slides = new System.Collections.ObjectModel.ObservableCollection<Slide>();

            foreach (var page in pages)
            {
                var slide = SlideFactory.BlankSlide();
                slide.BackgroundColor = "#E1E1E1";
                presentation.slides.Add(slide);
                slide.name = page.manual_code;
                slide.PageId = page.page_id;
                slide.NaturalCode = page.natural_code;
                // Only pages with an image URL get a page shape and resources. A page with width
                // or height 0 takes the measured size.
                if (!string.IsNullOrEmpty(page.image_url))
                {
                    page.image_local_path = DataHelper.Md5(page.image_url);
                    if (page.width == 0)
                    {
                        page.width = pageWidth;
                    }
                    if (page.height == 0)
                    {
                        page.height = pageHeight;
                    }
                    slide.thumbnailPath = page.image_local_path;
                    slide.PageImageUrl = page.image_url;
                    var shape = CreateDititalImageOrReadingShape(page, page.manual_code);
                    slide.shapes.Add(shape);
                    // Example: width 600 and a 1200x1600 page give 600/1200*1600 = 800. The rect
                    // is then (-300, -400, 600, 800).
                    var realHeight = (double)presentation.width / page.width * page.height;
                    shape.shapeStyle.SetRect(-presentation.width / 2, -realHeight / 2, presentation.width, realHeight);

                    // One entry is added for the image and one for each non-empty audio URL, with
                    // the fixed sizes 2048 and 100. Nothing is checked for duplicates, unlike in
                    // the update methods.
                    resourceList.Add(new PresentationResource { name = page.image_local_path, url = page.image_url, update_time = timestamp, size = 2048 });
                    if (page.click_data != null)
                    {
                        foreach (var audio in page.click_data)
                        {
                            if (!string.IsNullOrEmpty(audio.audio_url))
                            {
                                audio.audio_local_path = DataHelper.Md5(audio.audio_url);
                                resourceList.Add(new PresentationResource { name = audio.audio_local_path, url = audio.audio_url, update_time = timestamp, size = 100 });
                            }
                        }
                    }
                }
            }
            // Ties catalogs to slides by natural code. This runs before the data and resource
            // entries exist, so clearing their url has no effect here.
            UpdateCoursewareCatalogInfo(presentation, catalogs, resourceList);
            // size is a fixed estimate of 2048 per page. Example: 10 pages give 20480, whatever
            // the actual files are.
            size = pages.Count * 1024 * 2;
            // Entries named resource and data, with no url, are added last.
            resourceList.Add(new PresentationResource { name = "resource" });
            resourceList.Add(new PresentationResource { name = "data" });
            resources = resourceList;
            return presentation;
        }

        /// <summary>
        /// 创建图片或点读图片对象
        /// </summary>
        /// <param name="page">教辅图片数据</param>
        /// <param name="name">对象名称</param>
        /// <returns></returns>
        private static Shape CreateDititalImageOrReadingShape(PageModel page, string name)
        {
            // Both kinds carry the DititalPageImage tag that the other methods search for, and
            // both are locked with the aspect ratio fixed. With click data, the shape is
            // click-read, carries the page and has no media. Otherwise, it is a picture that uses
            // page.image_local_path as media and resets its height automatically, so
            // image_local_path must be set before the call.
            if (page.click_data != null && page.click_data.Count > 0)
            {
                return new Shape
                {
                    id = TimeHelper.GetOneId(),
                    shapeType = ShapeType.Reading,
                    tag = MediaTags.DititalPageImage,
                    name = name,
                    shapeStyle = new ShapeStyle { IsWhRatioLock = true, IsLock = true },
                    extensionStyle = new ReadingExtStyle { pageInfo = page }
                };
            }
            return new Shape
            {
                id = TimeHelper.GetOneId(),
                shapeType = ShapeType.Picture,
                tag = MediaTags.DititalPageImage,
                media = page.image_local_path,
                name = name,
                shapeStyle = new ShapeStyle { AutoResetHeight = true, IsWhRatioLock = true, IsLock = true }
            };
        }
        #endregion

        #region http数据获取
        /// <summary>
        /// 请求数字教辅图片信息接口
        /// </summary>
        /// <param name="book"></param>
        /// <param name="finish"></param>
        private static void GetAllBookImages(DigitalTeachingCourseModel book, Action<List<PageModel>> finish)
        {
            // Books of type "1" get their pages through BookReadManager. All other books get them
            // through a page-list request. Either request failing gives finish(null). The request
            // path passes on whatever GetListData returns.
            if (book.type == "1")
            {
                BookReadManager.GetBookInfo(0, book.id, list =>
                {
                    finish?.Invoke(list);
                }, error =>
                {
                    finish?.Invoke(null);
                });
                return;
            }

            HttpHelper.Post(HttpParam.GetAllPages(book.id, -1), (result, response) =>
            {
                var pages = response.GetListData<PageModel>();
                finish?.Invoke(pages);
            }, (err, errRes) =>
            {
                finish?.Invoke(null);
            }, false, true);
        }

        /// <summary>
        /// 获取书目录
        /// </summary>
        /// <param name="bookId"></param>
        /// <param name="finish"></param>
        private static void GetAllCatalogs(int bookId, Action<List<ReadCatalogModel>> finish)
        {
            HttpHelper.Post(HttpParam.GetBFYBookCatalogByBookId(bookId, 0, -1), (result, response) =>
            {
                // A response that cannot be parsed, like a request error, yields null, which the
                // update methods treat as "skip catalogs".
                List<ReadCatalogModel> list;
                try
                {
                    // A reply without list data becomes an empty list, not null. The update
                    // methods then clear the presentation's catalogs instead of skipping them.
                    list = response.GetListData<ReadCatalogModel>() ?? new List<ReadCatalogModel>();
                }
                catch
                {
                    list = null;
                }
                finish?.Invoke(list);
            }, (err, errRes) =>
            {
                // The error callback still continues the caller's chain with null before showing
                // the tip and logging. Loading the courseware therefore goes on without catalogs.
                finish?.Invoke(null);
                TipManager.Tips("获取书本目录失败");
                LogHelper.Log(err);
            }, false, true);
        }
        #endregion

        #region 获取模板信息
        /// <summary>
        /// 更新模板信息
        /// </summary>
        /// <param name="dbModel"></param>
        /// <param name="finish"></param>
        private static void UpdateTemplate(DigitalPresentationDbModel dbModel, Action<bool> finish)
        {
            // Reloads the record's templates. With none, it gives finish(false) without a request.
            // finish(true) means new template data was merged and written to unzip_path. The
            // caller then uploads even if slides are unchanged.
            dbModel.ResetTemplatesInfo();

            if (dbModel.templates.Count == 0)
            {
                finish?.Invoke(false);
                return;
            }

            HttpHelper.Post(HttpParam.GetTemplatesBySId(dbModel.sid), (result, response) =>
            {
                // Only a reply code of 0 is read. Any other code or a request error gives
                // finish(false).
                if (response.code == 0)
                {
                    var remoteTemplates = response.GetData<List<TemplateImport>>();
                    var changeds = new List<TemplateImportChanged>();

                    foreach (var localTemplate in dbModel.templates)
                    {
                        var remoteTemplate = remoteTemplates.Find(t => t.template_id == localTemplate.template_id);
                        // A local template counts as changed only when the server has the same
                        // template_id with a different file_url and both courseware data and
                        // resource URLs set. Server templates not held locally are ignored.
                        if (remoteTemplate != null && remoteTemplate.file_url != localTemplate.file_url && !string.IsNullOrEmpty(remoteTemplate.courseware_data_url) && !string.IsNullOrEmpty(remoteTemplate.courseware_resource_url))
                        {
                            changeds.Add(new TemplateImportChanged { OldTemplate = localTemplate, NewTemplate = remoteTemplate });
                        }
                    }
                    if (changeds.Count > 0)
                    {
                        DialogManager.Show("模板版本有变更，是否同步更新？", "同步", "跳过", isOk =>
                        {
                            if (isOk == ClickResult.sure)
                            {
                                // Each changed template is replaced by the server version. Its
                                // DataPath becomes the MD5 of its data URL, and a resource entry
                                // is added under that name unless one already exists.
                                dbModel.ResetResourceInfo();
                                var resourceNames = new List<string>();
                                foreach (var change in changeds)
                                {
                                    dbModel.templates.Remove(change.OldTemplate);
                                    dbModel.templates.Add(change.NewTemplate);
                                    change.NewTemplate.DataPath = DataHelper.Md5(change.NewTemplate.courseware_data_url);

                                    resourceNames.Add(change.NewTemplate.courseware_resource_url);
                                    if (dbModel.resource.Find(t => t.name == change.NewTemplate.DataPath) == null)
                                    {
                                        dbModel.resource.Add(new PresentationResource { name = change.NewTemplate.DataPath, url = change.NewTemplate.courseware_data_url });
                                    }
                                }
                                // The entry named templateImport has its url set to null, since
                                // the templateImport file is rewritten below.
                                var templateImportResource = dbModel.resource.Find(t => t.name == "templateImport");
                                if (templateImportResource != null)
                                {
                                    templateImportResource.url = null;
                                }

                                // Each downloaded file is read as a JSON list of resources. The
                                // entries are merged in, except the reserved names listed below
                                // and names already present, so existing entries win.
                                HttpDownloadHelper.DownloadFileList(resourceNames, (names, suc) =>
                                {
                                    if (suc)
                                    {
                                        foreach (var name in names)
                                        {
                                            var file = FileManager.GetTempPath(name);
                                            if (FileManager.IsFileExist(file))
                                            {
                                                var json = FileManager.ReadFile(file);
                                                if (!string.IsNullOrEmpty(json) && json != "null")
                                                {
                                                    var templateResources = JSON.ToObject<List<PresentationResource>>(json);
                                                    if (templateResources != null && templateResources.Count > 0)
                                                    {
                                                        foreach (var templateResource in templateResources)
                                                        {
                                                            //name目前为data dataDefaultTemplate/resource/templateImport/cloudResource/ModelInfo
                                                            if (templateResource.name != "data" && templateResource.name != "resource" && templateResource.name != "templateImport" && templateResource.name != "cloudResource" && templateResource.name != "ModelInfo" && dbModel.resource.Find(t => t.name == templateResource.name) == null)
                                                            {
                                                                dbModel.resource.Add(templateResource);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // Both files are written only when all downloads succeed.
                                        // On failure, finish(false) runs while the template and
                                        // resource lists in memory are already changed but not
                                        // saved.
                                        FileManager.SaveToFile(dbModel.templates, Path.Combine(dbModel.unzip_path, "templateImport"));
                                        FileManager.SaveToFile(dbModel.resource, Path.Combine(dbModel.unzip_path, "resource"));
                                        finish?.Invoke(true);
                                    }
                                    else
                                    {
                                        finish?.Invoke(false);
                                    }
                                });
                            }
                            else
                            {
                                finish?.Invoke(false);
                            }
                        });
                    }
                    else
                    {
                        finish?.Invoke(false);
                    }
                }
                else
                {
                    finish?.Invoke(false);
                }
            }, err =>
            {
                finish?.Invoke(false);
            }, false, true);
        }
        #endregion

        #region 更新云端资源
        /// <summary>
        /// 更新云端资源
        /// </summary>
        /// <param name="dbModel"></param>
        private static void UpdateCloudResource(DigitalPresentationDbModel dbModel, Action<bool> finish)
        {
            // Reloads the record's cloud resources. With none, it gives finish(false) without a
            // request. All ids go in one request.
            dbModel.ResetCloudResources();
            if (dbModel.cloudResources.Count == 0)
            {
                finish?.Invoke(false);
                return;
            }
            var ids = new List<string>();
            foreach (var item in dbModel.cloudResources)
            {
                ids.Add(item.id);
            }
            HttpHelper.Post(HttpParam.GetCloudResourcesByIds(ids), (result, response) =>
            {
                // A reply without data counts as no server copies, so nothing is changed.
                var serverCloudList = response.GetData<List<CloudResourceModel>>() ?? new List<CloudResourceModel>();
                var changeds = new List<CloudResourceChanged>();

                foreach (var localCloud in dbModel.cloudResources)
                {
                    // A resource counts as changed when the server has the same id with a
                    // different url or pc_text_content. Ids the server does not return are left as
                    // they are.
                    var serverCloud = serverCloudList.Find(t => t.id == localCloud.id);
                    if (serverCloud != null)
                    {
                        if (serverCloud.url != localCloud.url || serverCloud.pc_text_content != localCloud.pc_text_content)
                        {
                            changeds.Add(new CloudResourceChanged { OldResource = localCloud, NewResource = serverCloud });
                        }
                    }
                }

                if (changeds.Count > 0)
                {
                    // Unlike template changes, these are applied without asking the user.
                    dbModel.ResetResourceInfo();
                    foreach (var change in changeds)
                    {
                        dbModel.cloudResources.Remove(change.OldResource);
                        dbModel.cloudResources.Add(change.NewResource);

                        if (!string.IsNullOrEmpty(change.NewResource.url))
                        {
                            // The local name is the MD5 of the new URL plus its extension.
                            // Example: a URL ending in mp4 gives Md5(url) + ".mp4". It is the bare
                            // MD5 when there is no extension or the file type is HtmlTool.
                            var key = DataHelper.Md5(change.NewResource.url);
                            var suffix = FileManager.GetFileExtName(change.NewResource.url, "");
                            if (!string.IsNullOrEmpty(suffix) && FileManager.GetFileType(change.NewResource.url) != FileManager.LocalFileType.HtmlTool)
                            {
                                key += "." + suffix;
                            }
                            change.NewResource.Path = key;
                        }
                        // An empty new URL leaves Path as the server sent it. A resource entry is
                        // still added under that Path when none has that name.
                        if (dbModel.resource.Find(t => t.name == change.NewResource.Path) == null)
                        {
                            dbModel.resource.Add(new PresentationResource { name = change.NewResource.Path, url = change.NewResource.url });
                        }
                    }
                    // The cloud resource and resource files are rewritten in unzip_path.
                    // finish(true) then tells the caller an upload is needed.
                    FileManager.SaveToFile(dbModel.cloudResources, Path.Combine(dbModel.unzip_path, "cloudResource"));
                    FileManager.SaveToFile(dbModel.resource, Path.Combine(dbModel.unzip_path, "resource"));
                    finish?.Invoke(true);
                }
                else
                {
                    finish?.Invoke(false);
                }
            }, err =>
            {
                finish?.Invoke(false);
            }, false, true);
        }
        #endregion
    }
}
