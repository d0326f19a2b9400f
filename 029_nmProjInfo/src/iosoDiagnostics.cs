/*
 * Collects diagnostic messages for models in one static, process-wide list and renders them as
 * HTML. UpdateMessagesByModel drops a model's earlier messages and adds fresh warnings or errors
 * from checks of its project path, script test status and parameters. GetMessagesByModelID reads
 * messages back by model and category. The ToStringHtml overloads filter the whole list by type
 * flags and join each message's HTML paragraph into one page.
 */
using System.Collections.Generic;
using System.Linq;

namespace nmProjInfo
{
    public class iosoDiagnostics
    {
        /// <summary>
        /// Shared by every caller and model. Within this class, entries are removed only by the
        /// per-model removal in UpdateMessagesByModel.
        /// </summary>
        public static List<Message> Messages = new List<Message>();

        /// <summary>
        /// Description is left empty, so the rendered message has no italic part.
        /// </summary>
        public static void AddMessage(uint modelID, string text, Message.Types type, Message.Categories category = Message.Categories.Nothing)
        {
            Messages.Add(new Message(modelID, text, "", type, category));
        }

        public class Message
        {
            public string Text;
            public string Description;
            /// <summary>
            /// Messages built with the parameterless constructor default to Error.
            /// </summary>
            public Types Type = Types.Error;
            public int Code;
            public object Tag;

            public uint ModelID;
            public Categories Category;

            public Message()
            {

            }

            public Message(uint modelID, string text, string description, Types type, Categories category = Categories.Nothing, int code = 0, object tag = null)
                : this()
            {
                ModelID = modelID;
                Text = text;
                Description = description;
                Type = type;
                Code = code;
                Tag = tag;
                Category = category;
            }

            public Message(uint modelID, string text, Types type, Categories category)
                : this(modelID, text, "", type, category)
            {

            }

            /// <summary>
            /// Messages built with this constructor get ModelID 0.
            /// </summary>
            public Message(string text, string description, Types type, Categories category = Categories.Nothing, int code = 0, object tag = null)
                : this(0, text, description, type, category, code, tag)
            {

            }


            public string ToStringHtml()
            {
                // Description lines become HTML breaks indented by three non-breaking spaces. \r
                // is removed first so a "\r\n" pair gives one break; "a\r\nb" renders as a, break,
                // b.
                const string newLineHtml = "<br>&nbsp;&nbsp;&nbsp;";
                var descrMessageHtml = string.IsNullOrEmpty(Description) ? "" :
                    $"<i>{newLineHtml}{Description.Replace("\r", "").Replace("\n", newLineHtml)}</i>";
                // Red for Error, dark goldenrod for Warning, and black for anything else,
                // including Information and Nothing.
                var color = Types.Error == Type ? "red" : (Types.Warning == Type ? "darkgoldenrod" : "black");
                var result = $"<p style='margin-top:8px;margin-bottom:8px;color:{color}'>- {Text}{descrMessageHtml}</p>";

                return result;
            }

            /// <summary>
            /// Values 1, 2 and 4 are single bits but other is 5, so categories are compared by
            /// equality, as GetMessagesByModelID does.
            /// </summary>
            public enum Categories
            {
                Nothing = 0,

                model_project = 1,
                model_files = 2,
                model_params = 4,

                other = 5
            }

            /// <summary>
            /// Bit values: All is 7, and Message is another name for Information, so both have the
            /// value 4.
            /// </summary>
            public enum Types
            {
                Nothing = 0,
                Error = 1,
                Warning = 2,
                Information = 4,
                All = Error | Warning | Information,
                Message = Information // The name that 034 uses.
            }
        }

        public static string ToStringHtml(Message.Types typeFlags)
        {
            var divTag = new List<string>();
            foreach (var message in Messages)
            {
                // Keeps a message when all of its type bits are in typeFlags. Flags Error|Warning
                // (3) keep a Warning (3 & 2 = 2) but drop an Information (3 & 4 = 0). A message of
                // type Nothing (0) always passes.
                if (message.Type == (typeFlags & message.Type))
                {
                    divTag.Add(message.ToStringHtml());
                }
            }

            var html = "<html><head><meta charset='utf-8'></head><body><div style='font-size:14px'>"
                       + string.Join("\r\n", divTag.ToArray())
                       + "</div></body></html>";
            return html;
        }

        /// <summary>
        /// With all three arguments false the flags are Nothing, so only messages whose type is
        /// Nothing are rendered.
        /// </summary>
        public static string ToStringHtml(bool showErrors, bool showWarnings, bool showInformations)
        {
            Message.Types messageType = Message.Types.Nothing;
            if (showErrors) messageType |= Message.Types.Error;
            if (showWarnings) messageType |= Message.Types.Warning;
            if (showInformations) messageType |= Message.Types.Information;
            
            return ToStringHtml(messageType);
        }

        private static void RemoveMessagesByModelID(uint modelID)
        {
            Messages.RemoveAll(message => message.ModelID == modelID);
        }

        /// <summary>
        /// Returns a new list, so later changes to Messages don't alter it, though the Message
        /// objects themselves are shared.
        /// </summary>
        public static List<Message> GetMessagesByModelID(uint modelID, Message.Categories category)
        {
            return Messages.Where(message => message.ModelID == modelID && message.Category == category).ToList();
        }

        public static void UpdateMessagesByModel(nmModelInfo model)
        {
            // Removing first stops repeated calls from piling up duplicate messages for the same
            // model.
            RemoveMessagesByModelID(model.ID);

            // Standard models are checked against their LocalPath; every other type uses the
            // project path.
            var modelFileName = model.ModelTypeGuid == nmModelTypeGuides.standartModel ? model.LocalPath : model.GetModelProjectPath();
            var inFilesCount = model.InFiles.Count;
            var outFilesCount = model.OutFiles.Count;

            bool hasInputParams = false;
            bool hasOutputParams = false;
            // One file with at least one parameter is enough. Empty file lists leave the flag
            // false.
            foreach (nmDataFileInfo inFile in model.InFiles)
            {
                if (inFile.Params.Count > 0)
                {
                    hasInputParams = true;
                    break;
                }
            }

            foreach (nmDataFileInfo outFile in model.OutFiles)
            {
                if (outFile.Params.Count > 0)
                {
                    hasOutputParams = true;
                    break;
                }
            }

            // Script, loop and standard models are excluded here; standard models get their own
            // warning next.
            if (string.IsNullOrEmpty(modelFileName) && model.ModelTypeGuid != nmModelTypeGuides.bashModel && model.ModelTypeGuid != nmModelTypeGuides.IronPYTHONModel && model.ModelTypeGuid != nmModelTypeGuides.PYTHONModel && model.ModelTypeGuid != nmModelTypeGuides.Loop && model.ModelTypeGuid != nmModelTypeGuides.standartModel)
            {
                AddMessage(model.ID,
                    "Нет проекта",
                    Message.Types.Warning, Message.Categories.model_project);
            }
            if (string.IsNullOrEmpty(modelFileName) && model.ModelTypeGuid == nmModelTypeGuides.standartModel)
            {
                AddMessage(model.ID,
                    "Не указан исполняемый файл модели",
                    Message.Types.Warning, Message.Categories.model_project);
            }
            if (model.ModelTypeGuid == nmModelTypeGuides.IronPYTHONModel || model.ModelTypeGuid == nmModelTypeGuides.PYTHONModel)
            {
                var pythonTestOKStatus = model.GetCustomProperty(nmSharedConst.nmCustomPropertiesNames.csPythonTestOKStatus);
                // An empty or null status produces no message. Any other value than "1" produces
                // an error.
                if (!string.IsNullOrEmpty(pythonTestOKStatus) && pythonTestOKStatus != "1")
                {
                    AddMessage(model.ID,
                        "Ошибка выполнения скрипта",
                        Message.Types.Error, Message.Categories.model_project);
                }
            }

            // A model missing parameters on the input side, the output side or both gets a single
            // warning.
            if (!hasInputParams || !hasOutputParams)
            {
                AddMessage(model.ID,
                    "Не настроены параметры",
                    Message.Types.Warning, Message.Categories.model_params);
            }
        }
    }
}
