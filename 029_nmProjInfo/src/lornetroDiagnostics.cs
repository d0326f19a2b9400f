/*
 * Collects diagnostic messages about models in one static list shared by the whole process, and
 * renders chosen kinds of them as an HTML page. UpdateMessagesByModel first removes every message
 * with the model's ID, then checks the project path, the Python test status and whether input and
 * output files carry parameters, adding warnings or errors. GetMessagesByModelID filters the list
 * by model and category, and ToStringHtml keeps the messages whose type bits are all among the
 * given flags and wraps each in a colored paragraph.
 */
using nmShared;

using System;
using System.Collections.Generic;
using System.Linq;

namespace nmProjInfo
{
    public class lornetroDiagnostics
    {
        public class Message
        {
            /// <summary>
            /// Bit values, so types combine: All is 7, and Err is only a second name for Error (1).
            /// </summary>
            public enum Types
            {
                Nothing = 0,
                Error = 1 << 0,
                Warning = 1 << 1,
                Information = 1 << 2,
                All = Error | Warning | Information,
                Err = Error // The same values under the names that nmProjSettings uses.
            }

            /// <summary>
            /// Counting restarts after the explicit 4, so model_project is 1, model_files 2,
            /// model_params 4 and other 5; categories are compared by equality, not as flags.
            /// </summary>
            public enum Categories
            {
                Nothing = 0,
                model_project,
                model_files,
                model_params = 4,
                other,
                Files = model_files, Parameter = model_params, ProjectSettings = model_project // The same values under the names that nmProjSettings uses.
            }

            public string Text;
            public string Description;
            public int Code;
            public object Tag;
            public uint ModelID;
            public Categories Category;
            /// <summary>
            /// A message built with the parameterless constructor counts as an error until Type is
            /// set.
            /// </summary>
            public Types Type = Types.Error;

            public Message()
            {
            }

            public Message(uint modelID, string text, string description, Types type, Categories category = Categories.Nothing, int code = 0, object tag = null) : this()
            {
                ModelID = modelID;
                Text = text;
                Description = description;
                Type = type;
                Code = code;
                Tag = tag;
                Category = category;
            }

            public Message(uint modelID, string text, Types type, Categories category) : this(modelID, text, "", type, category, 0, null)
            {

            }

            /// <summary>
            /// Messages built without a model ID get ID 0.
            /// </summary>
            public Message(string text, string description, Types type, Categories category = Categories.Nothing, int code = 0, object tag = null) : this(0, text, description, type, category, code, tag)
            {

            }

            public string ToStringHtml()
            {
                
                string padding = "<br>&nbsp;&nbsp;&nbsp;";
                // Red for errors, dark goldenrod for warnings, and black for information or any
                // other type.
                string color = Types.Error == Type ? "red" : (Types.Warning == Type ? "darkgoldenrod" : "black");

                return string.Format(
                    "<p style='margin-top:8px;margin-bottom:8px;color:{0}'>- {1}{2}</p>",
                    color,
                    Text,
                    string.IsNullOrEmpty(Description) ? "" : "<i>" + padding + Description.Replace("\r", "").Replace("\n", padding) + "</i>"
                    );
            }
        }

        /// <summary>
        /// Public and static, so every caller and every model shares one list until entries are
        /// removed by model ID.
        /// </summary>
        public static List<Message> Messages = new List<Message>();

        public static void AddMessage(uint modelID, string text, Message.Types type, Message.Categories category = Message.Categories.Nothing)
        {
            // Messages added here have an empty description, code 0 and no tag.
            Messages.Add(new Message(modelID, text, "", type, category, 0, null));
        }

        public static string ToStringHtml(Message.Types typeFlags)
        {
            List<string> list = new List<string>();

            foreach (var message in Messages)
            {
                // A message is kept when all its type bits are in the flags. With flags 3
                // (Error|Warning), a warning (2) gives 3&2=2 and is kept, information (4) gives 0
                // and is dropped, and a message of type Nothing always passes.
                if ((int)message.Type == (int)(typeFlags & message.Type))
                {
                    list.Add(message.ToStringHtml());
                }
            }

            // Messages are joined with CRLF inside one div; an empty selection still yields a full
            // page with an empty div.
            return "<html>" +
                    "<head>" +
                    "<meta charset='utf-8'>" +
                    "</head>" +
                    "<body>" +
                    "<div style='font-size:14px'>" +
                        String.Join("\r\n", list.ToArray()) +
                    "</div>" +
                    "</body>" +
                    "</html>";
        }


        public static string ToStringHtml(bool showErrors, bool showWarnings, bool showInformations)
        {
            // With all three flags false the filter is Nothing, so only messages of type Nothing
            // appear.
            Message.Types typeFlags = Message.Types.Nothing;
            if (showErrors) typeFlags = typeFlags | Message.Types.Error;
            if (showWarnings) typeFlags = typeFlags | Message.Types.Warning;
            if (showInformations) typeFlags = typeFlags | Message.Types.Information;
            return ToStringHtml(typeFlags);
        }

        private static void RemoveMessagesByModelID(uint modelID)
        {
            // Removes messages of every category for that ID.
            Messages.RemoveAll((Message message) =>
            {
                return message.ModelID == modelID; 
            });
        }

        public static List<Message> GetMessagesByModelID(uint modelID, Message.Categories category)
        {
            // Categories must match exactly; the result is a new list, but the Message objects in
            // it are shared with Messages.
            return Messages.Where((Message message) =>
            {
                return 
                    message.ModelID == modelID 
                    &&
                    message.Category == category;
            }).ToList();
        }


        public static void UpdateMessagesByModel(nmModelInfo model)
        {
            // Old messages are cleared first, so calling this again for the same model does not
            // duplicate them.
            RemoveMessagesByModelID(model.ID);

            // A standard model is checked by its LocalPath; every other type uses
            // GetModelProjectPath.
            string localPath = model.ModelTypeGuid == nmModelTypeGuides.standartModel ? model.LocalPath : model.GetModelProjectPath();


            // True when at least one input file has a parameter; a model with no input files
            // leaves it false.
            bool inFilesParamsExists = false;
            foreach(nmDataFileInfo dataFileInfo in model.InFiles)
            {
                if(dataFileInfo.Params.Count > 0)
                {
                    inFilesParamsExists = true;
                    break;
                }
            }

            bool outFilesParamsExists = false;
            foreach (nmDataFileInfo dataFileInfo in model.OutFiles)
            {
                if (dataFileInfo.Params.Count > 0)
                {
                    outFilesParamsExists = true;
                    break;
                }
            }

            // The missing-project warning applies only to model types outside bash, IronPython,
            // Python, Loop and standard.
            if(
                string.IsNullOrEmpty(localPath) &&
                model.ModelTypeGuid != nmModelTypeGuides.bashModel && 
                model.ModelTypeGuid != nmModelTypeGuides.IronPYTHONModel &&
                model.ModelTypeGuid != nmModelTypeGuides.PYTHONModel &&
                model.ModelTypeGuid != nmModelTypeGuides.Loop && 
                model.ModelTypeGuid != nmModelTypeGuides.standartModel)
            {
                AddMessage(model.ID, "Нет проекта", Message.Types.Warning, Message.Categories.model_project);
            }
            if (
                string.IsNullOrEmpty(localPath) &&
                model.ModelTypeGuid == nmModelTypeGuides.standartModel)
            {
                AddMessage(model.ID, "Не указан исполняемый файл модели", Message.Types.Warning, Message.Categories.model_project);
            }

            if (
                model.ModelTypeGuid == nmModelTypeGuides.IronPYTHONModel ||
                model.ModelTypeGuid == nmModelTypeGuides.PYTHONModel
                )
            {
                string pythonTestOKStatus = model.GetCustomProperty(nmSharedConst.nmCustomPropertiesNames.csPythonTestOKStatus);
                // Only a status that is set and not "1" counts as a script failure; a missing or
                // empty status adds nothing.
                if (!string.IsNullOrEmpty(pythonTestOKStatus) && pythonTestOKStatus != "1")
                {
                    AddMessage(model.ID, "Ошибка выполнения скрипта", Message.Types.Error, Message.Categories.model_project);
                }
            }

            // One warning covers both sides: a model whose parameters are only in its input files
            // still gets it.
            if (
                !inFilesParamsExists ||
                !outFilesParamsExists)
            {
                AddMessage(model.ID, "Не настроены параметры", Message.Types.Warning, Message.Categories.model_params);
            }
        }
    }
}
