/*
 * Keeps a process-wide static registry of model descriptions read from *.desc files, and answers
 * lookups against it by model id. LoadLibrary fills the dictionary. UpdateImageListsFromMdlLib
 * then appends each description's icon to two image lists and records where each icon landed.
 * UpdateModelNewListViewFromMdlLib uses the big-list indices to build list view items, so these
 * three calls must run in that order. ClearUpdatedElems forgets the recorded indices and flags so
 * the image lists can be rebuilt, while the descriptions stay loaded. All state is static and has
 * no locking.
 */
using nmShared;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace nmProjInfo
{
    public class iosoCAPIModelLibrary
    {
        // Model-type ids of the T-FLEX CAD 17 and 18 connections (checked by nmModelInfo.isTFlexType).
        public static readonly Guid CadTFlexModelType17 = new Guid("6f1c3a17-0000-4a17-9e17-7f1e00000017");
        public static readonly Guid CadTFlexModelType18 = new Guid("6f1c3a18-0000-4a18-9e18-7f1e00000018");

        /// <summary>
        /// Хранилище данных об установленных и найденных в системе кликовских моделях
        /// </summary>
        private static Dictionary<Guid, DescData> _lib_Descriptions = new Dictionary<Guid, DescData>();

        /// <summary>
        /// Position of each model's icon in the big image list passed to
        /// UpdateImageListsFromMdlLib; filled there and emptied by ClearUpdatedElems.
        /// </summary>
        private static Dictionary<Guid, int> _map_id_ImgIndex_model = new Dictionary<Guid, int>();

        /// <summary>
        /// Position of each model's icon in the main image list; getMainImageIndex falls back to 0
        /// for ids not in it.
        /// </summary>
        private static Dictionary<Guid, int> _map_id_ImgIndex_Main = new Dictionary<Guid, int>();

        /// <summary>
        /// Set after the icons were appended, so repeated calls do not add them twice; reset by
        /// ClearUpdatedElems.
        /// </summary>
        private static bool _bIsInitedUpdateImageListsFromMdlLib = false;

        private static bool _bIsInitedUpdateModelNewListViewFromMdlLib = false;

        public static int getModelBigImageIndex(Guid id)
        {
            // An unknown id, or one whose icon was not added yet, throws KeyNotFoundException
            // here, unlike getMainImageIndex, which returns 0.
            return (_map_id_ImgIndex_model[id]);
        }

        public static int getMainImageIndex(Guid id)
        {
            if (!_map_id_ImgIndex_Main.Keys.Contains(id))
                return 0;
            return (_map_id_ImgIndex_Main[id]);
        }

        public static string GetCaption(Guid id)
        {
            // These description lookups throw KeyNotFoundException for an id that LoadLibrary did
            // not register; IsCAPIModel can be checked first.
            return (_lib_Descriptions[id].SoftName);
        }

        public static string GetDescription(Guid id)
        {
            return (_lib_Descriptions[id].SoftDesc);
        }

        public static nmModelInfo.UiModes GetUiMode(Guid id)
        {
            // The switch is case-sensitive: only exactly "None" and "OnlyUI" map to the restricted
            // modes, and any other text, including null or "none", gives CanUI.
            string mode_id = _lib_Descriptions[id].UiMode;
            switch (mode_id)
            {
                case ("None"):
                    return (nmModelInfo.UiModes.None);
                case ("OnlyUI"):
                    return (nmModelInfo.UiModes.OnlyUI);
                default:
                    return (nmModelInfo.UiModes.CanUI);
            }
        }

        public static string GetLogsFileNames(Guid id)
        {
            return _lib_Descriptions[id].SoftLogs;
        }

        public static bool IsCAPIModel(Guid id)
        {
            return (_lib_Descriptions.Keys.Contains(id));
        }

        public static bool IsCAPIModelMainIndex(int index)
        {
            return (_map_id_ImgIndex_Main.Values.Contains(index));
        }


        /// <summary>
        /// Возвращает описатель модели по ее UID
        /// </summary>
        public static DescData GetDescData(Guid id)
        {
            return (_lib_Descriptions[id]);
        }

        /// <summary>
        /// Возвращает тип ПО (Cad|Cae) по его ID
        /// </summary>
        /// <param name="id">ID (UID) ПО</param>
        public static (bool isCad, bool isCae, bool unknown) GetSoftType(Guid id)
        {
            DescData desc = _lib_Descriptions[id];
            if (desc == null)
                return (false, false, true);

            // Compared case-insensitively, so "CAD" and "Cad" both count as cad; text that is
            // neither cad nor cae gives the unknown flag.
            if (string.Compare(desc.SoftType, "cad", true) == 0)
                return (true, false, false);
            
            if (string.Compare(desc.SoftType, "cae", true) == 0 )
                return (false, true, false);
            
            return (false, false, true);
        }

        /// <summary>
        /// Загружает библиотеку описаний моделей: в подпапках папки API подключений
        /// для текущего языка ищем файлы формата *.desc.
        /// </summary>
        public static void LoadLibrary(Guid only_this_one)
        {
            // An empty path or a missing folder returns without loading anything and without an
            // error.
            string path = nmGetAdditionalFilePath.GetConnectionApiCurLangFolder();

            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            
            if (!Directory.Exists(path)) 
            {
                return;
            }
            DirectoryInfo root = new DirectoryInfo(path);

            DirectoryInfo[] aria = root.GetDirectories();
            // Only the immediate subfolders are scanned; *.desc files lying directly in the
            // language folder or nested deeper are not read.
            foreach (DirectoryInfo dir in aria) 
            {
                foreach (FileInfo fo in dir.GetFiles("*.desc")) 
                {
                    String text = File.ReadAllText(fo.FullName);
                    if (string.IsNullOrEmpty(text)) {

                        continue;
                    }

                    DescData dd = (DescData.Parse(fo.FullName, text));
                    
                    // Guid.Empty loads every description; any other id keeps only the file whose
                    // SoftID matches, e.g. passing one model's id adds at most that one entry.
                    if (only_this_one != (System.Guid.Empty) && only_this_one != dd.SoftID)
                        // оставляем только одну модель
                        continue;

                    // Add throws ArgumentException when the SoftID is already present, either from
                    // two .desc files sharing an id or from a second LoadLibrary call; the
                    // exception ends the loading loop.
                    _lib_Descriptions.Add(dd.SoftID, dd);
                }
            }
        }

        public static void UpdateImageListsFromMdlLib(ref ImageList img_list_model_big, ref ImageList img_list_main)
        {
            if (_bIsInitedUpdateImageListsFromMdlLib) 
            {
                return;
            }

            // Both lists receive the same icon, and each index is taken as Count - 1 right after
            // the add, e.g. if the big list already held 4 images and the main list 7, the first
            // model gets 4 and 7.
            for (int i = 0; i < _lib_Descriptions.Count; i++)
            {
                var x = _lib_Descriptions.ElementAt(i);
                var image = x.Value.GetICO();
                img_list_model_big.Images.Add(image);
                img_list_main.Images.Add(image);
                _map_id_ImgIndex_model.Add(x.Key, img_list_model_big.Images.Count - 1);
                _map_id_ImgIndex_Main.Add(x.Key, img_list_main.Images.Count - 1);
            }
            _bIsInitedUpdateImageListsFromMdlLib = true;
        }

        public static void UpdateModelNewListViewFromMdlLib(ref ListView list_view, ref List<ListViewItem> standartItems)
        {
            for (int i = 0; i < _lib_Descriptions.Count; i++)
            {
                var dd = _lib_Descriptions.ElementAt(i);
                ListViewItem lvi = new ListViewItem();
                lvi.Tag = dd.Key;
                // Requires UpdateImageListsFromMdlLib to have run since the last
                // ClearUpdatedElems; otherwise this lookup throws KeyNotFoundException.
                lvi.ImageIndex = _map_id_ImgIndex_model[dd.Key];
                lvi.Text = dd.Value.SoftName;
                // The group key is the SoftType text itself, so the list view needs groups keyed
                // by those type names and a "model" group for descriptions without a type.
                lvi.Group = (string.IsNullOrEmpty(dd.Value.SoftType))
                    ? list_view.Groups["model"]
                    : list_view.Groups[dd.Value.SoftType];
                list_view.Items.Add(lvi);
                // Each item goes to both the list view and standartItems; the flag is not checked
                // here, so every call adds another full set of items.
                standartItems.Add(lvi);
            }
            _bIsInitedUpdateModelNewListViewFromMdlLib = true;
        }

        /// <summary>
        /// "Забыть" о том что обновлялось для того, чтобы при повторном вызове операции обновили списки!!!
        /// </summary>
        public static void ClearUpdatedElems()
        {
            // Only the index maps and flags are reset, so the next UpdateImageListsFromMdlLib
            // appends the icons again and records their new positions.
            _map_id_ImgIndex_model.Clear();
            _map_id_ImgIndex_Main.Clear();
            _bIsInitedUpdateImageListsFromMdlLib = false;
            _bIsInitedUpdateModelNewListViewFromMdlLib = false;
        }

    }
}
