/*
 * Serves three REST requests forwarded by the host: a status probe, a description of a document's
 * parameters and studies, and a rebuild-and-solve run. Handle sets the thread culture and routes
 * each request by its id. The two document handlers open the document named in a JSON StudyData,
 * work on it, and always close it in finally. GetDocData emits variables keyed by ObjectId, and
 * RebuildCADAndSolveStudies later receives new values under those same ids and replies in that id
 * form. Both handlers can write export files beside the document, driven by boolean options whose
 * keys match the advertised property_link_id values.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

using TFlex;
using TFlex.Model;
using TFlex.Model.Model3D;
using TFlex.Rest;



namespace IOSOPlugin
{
    class RestCallbackHandlers
    {
		//Метод маршрутизации - определяет, какой метод обработки он должен вызвать для каждого запроса,
		//и вызывает его, а также задет необходимую культуру для парсинга числа
		public static Response Handle( Request request )
		{
			// Invariant culture makes double.TryParse and RealValue.ToString use a period as the
			// decimal separator, so 2.5 is read and written as "2.5" whatever the machine locale;
			// nothing resets it after the request.
			var culture = System.Globalization.CultureInfo.InvariantCulture;

			Thread.CurrentThread.CurrentCulture = culture;
			Thread.CurrentThread.CurrentUICulture = culture;

			// Ids are matched exactly and case-sensitively; any other id, null included, falls to
			// default and gets a bare Fail response with no data.
			switch ( request.Id )
			{
				case "CheckStatus":
					{
						return CheckStatus( request );
					}
				case "GetDocData":
					{
						return GetDocData(request);
					}
				case "RebuildCADAndSolveStudies":
					{
						return RebuildCADAndSolveStudies(request);
					}
				default:
					{
						return new Response( ResponseStatus.Fail );
					}
			}
		}

		//Функция, обрабатывающая запрос GetDocData от сервера приложений IOSO.
		//На входе request, который содержит JSON-сериализованный объект StudyData.
		//Обработчик отрабатывает в момент создания проекта IOSO.
		static Response GetDocData(Request request)
		{
			//Добавляем в переменную doc значение
			Document doc = null;

			// Any exception inside becomes an Error response carrying the message and stack trace,
			// and finally still closes the document after every return below.
			try
			{
				StudyData data = JsonConvert.DeserializeObject<StudyData>(request.Data);

				//Если нам прислали неверные входные данные - отвечаем ошибкой
				if (data == null)
				{
					// Reached when the body deserializes to null, as the JSON literal null does;
					// malformed JSON throws instead and ends up in the catch.
					return new Response(ResponseStatus.Error)
					{
						Format = "json",
						Data = JsonConvert.SerializeObject("Не удалось описать проект: данные пришли в неверном формате. ")
					};
				}
				
				//Опции - уточняют, требуется ли генерировать добавочные файлы, вызываем функцию
				Dictionary<string, bool> Options = data.Options;


				//Открываем проект
				doc = Application.OpenDocument(data.Document_Path, ready: true);
				
				//По какой-то причине - не получилось открыть проект
				if (doc == null)
				{
					// OpenDocument returning null leaves doc null, so finally has nothing to
					// close.
					return new Response(ResponseStatus.Error)
					{
						Format = "json",
						Data = JsonConvert.SerializeObject("Не получилось открыть документ  " + data.Document_Path)
					};
				}

				//Делаем документ активным
				doc.Activate();
				//Будущий файл *.FIOSO разбивается на 2 части - для входных (вычисляемых) параметров и для выходных
				//В них пишутся параметры проекта
				StringBuilder InParams = new StringBuilder();
				StringBuilder OutParams = new StringBuilder();

				// A variable whose Expression parses as a plain number equal to its value counts
				// as a free input, e.g. "10" with value 10; one whose expression does not parse,
				// such as "a*2", counts as computed. The two tests are exact complements, so each
				// named, visible real variable lands in exactly one list, and unnamed ones in
				// neither.
				foreach (Variable variable in doc.GetVariables())
				{
					//если это параметр типа Число и не скрытый
					if (variable.IsReal && !variable.Hidden)
					{
						if (double.TryParse(variable.Expression, out double d) &&
							//если это константа и имя у этого параметра не пустое - пишем в файл входных параметров
							d == variable.RealValue && !string.IsNullOrEmpty(variable.Name))
						{
							// The ObjectId string in the id attribute is the key the server later
							// sends back in StudyData.Inputs.
							InParams.AppendLine("<parameter name = \"" + variable.Name + "\" desc = \"" + variable.Comment +
								"\" id = \"" + variable.ObjectId.ToString() + "\" defaultvalue = \"" + variable.RealValue.ToString() + "\" />");
						}
						if (!double.TryParse(variable.Expression, out d) ||
							//если это не константа - пишем в файл
							d != variable.RealValue)
						{
							if (!string.IsNullOrEmpty(variable.Name))
							{
								OutParams.AppendLine("<parameter name = \"" + variable.Name + "\" desc = \"" + variable.Comment +
								"\" id = \"" + variable.ObjectId.ToString() + "\" defaultvalue = \"" + variable.RealValue.ToString() + "\" />");
							}
						}
					}
				}

				//Задаем структуру файла с выходными параметрами - имя смотрим из открытого файла
				string name = Path.GetFileNameWithoutExtension(doc.FileName);
				// Five fixed entries name exports after the document; each property_link_id equals
				// the option key GenerateAddFiles checks for that format, so the server can
				// request exactly these files.
				OutParams.AppendLine("<file name = \"" + name + ".wrl\" desc = \"проект в нейтральном формате VRML\" id = \"ioso_add_vrml\" binary=\"true\" property_link_id=\"vrml\"/>");
				OutParams.AppendLine("<file name = \"" + name + ".igs\" desc = \"проект в нейтральном формате IGES\" id = \"ioso_add_iges\" binary=\"true\" property_link_id=\"igs\"/>");
				OutParams.AppendLine("<file name = \"" + name + ".x_t\" desc = \"проект в нейтральном формате PARASOLID\" id = \"ioso_add_prsld\" binary=\"true\" property_link_id=\"prsld\"/>");
				OutParams.AppendLine("<file name = \"" + name + ".stp\" desc = \"проект в нейтральном формате STEP\" id = \"ioso_add_stp\" binary=\"true\" property_link_id=\"stp\"/>");
				OutParams.AppendLine("<file name = \"" + name + ".stl\" desc = \"проект в нейтральном формате STL\" id = \"ioso_add_stl\" binary=\"true\" property_link_id=\"stl\"/>");

				//В список студий добавляем все все расчетные модели проекта, добавляя предварительно "FEM: " и "MDA: ".
				//FEM - расчетные модели именно определенной CAE - программы, в нашем случае C3D
				//MDA - модели для решения задачи анализа, расчет вычислений, происходящих в механизме, при его работе
				List<string> CaeStudies = doc.GetCAEStudies()
					.Select(study => "FEM: " + study.Name).ToList();
				// The "FEM: " and "MDA: " prefixes let RebuildCADAndSolveStudies choose the
				// solver, and CalcFEM and CalcMDA strip them to recover the study name.
				ICollection<DynamicStudy> dynamicStudies = doc.GetDynamicStudies();
				// NotUsedCAE is then inserted first, giving a list such as ["not used", "FEM: A",
				// "MDA: B"] that is never empty.
				CaeStudies.AddRange(dynamicStudies
					.Select(study => "MDA: " + study.Name).ToList());
				//Т.к. расчетные модели могут и не использоваться - добавляем опцию "not used"
				CaeStudies.Insert(0, NotUsedCAE);

				//Пишем только что созданные наборы файлов в один контейнер
				DataContainer dataContainer = new DataContainer()
				{
					InputXml = InParams.ToString(),
					OutputXml = OutParams.ToString(),
					CaeStudies = CaeStudies
				};
				//Если необходимо - генерируем добавочные файлы - просто вызываем фунцию.
				GenerateAddFiles(doc, Options);
				
				//Возвращаем контейнер входных и выходных файлов и список расчетных моделей, в том числе - модели для расчета шейпов
				return new Response(ResponseStatus.OK)
				{
					Format = "json",
					Data = JsonConvert.SerializeObject(dataContainer)
				};
			}
			catch (Exception ex)
			{
				// The reply carries the stack trace here, unlike the rebuild handler's.
				return new Response(ResponseStatus.Error)
				{
					Format = "json",
					Data = JsonConvert.SerializeObject("Ошибка на стороне сервера: " + ex.Message + 
					", стэк: " + ex.StackTrace)
				};
			}
			finally
			{
				// doc stays null when deserialization fails or the open fails, so Close only runs
				// on a document this request opened.
				if (doc != null)
				{
					doc.Close();
				}
			}
		}

		//Функция, обрабатывающая запрос CheckStatus от сервера приложений IOSO.
		//На входе request.
		//Обработчик запускается для определения, активен ли сервис (то есть могут ли от него приходить запросы или нет).
		static Response CheckStatus( Request request )
		{
			//Нам просто нужно вернуть статус "активен" (active)
			return new Response( ResponseStatus.OK )
			{
				Format = "json",
				Data = JsonConvert.SerializeObject( "active" ),
			};
		}
		

		//Функция, обрабатывающая запрос RebuildCADAndSolveStudies от сервера приложений IOSO.
		//На входе request, который содержит JSON-сериализованный объект StudyData.
		//Обработчик отрабатывает, когда идет перестроение или когда надо получить файлы от еще не рассчитанного проекта.
		static Response RebuildCADAndSolveStudies(Request request)
		{
			//Добавляем в переменную doc значение
			Document doc = null;

			// Follows the same open, work, close-in-finally pattern as GetDocData.
			try
			{
				StudyData data = JsonConvert.DeserializeObject<StudyData>(request.Data);

				//Если нам прислали неверные входные данные - отвечаем ошибкой
				if (data == null)
				{
					return new Response(ResponseStatus.Error)
					{
						Format = "json",
						Data = JsonConvert.SerializeObject("Не удалось провести расчет: данные пришли в неверном формате. ")
					};
				}

				//Входные данные - состоят из нескольких массивов - Входных параметров, расчетной модели, опций
				Dictionary<string, double> Inputs = data.Inputs;
				// StudyName and Options may be absent and are checked before use; Inputs is used
				// unchecked, so a missing Inputs makes the loop below throw and the catch return
				// an Error.
				string StudyName = data.StudyName;
				Dictionary<string, bool> Options = data.Options;
				
				//Открываем документ
				doc = Application.OpenDocument(data.Document_Path, ready: true);

				//По какой-то причине - не получилось открыть проект
				if (doc == null)
				{
					return new Response(ResponseStatus.Error)
					{
						Format = "json",
						Data = JsonConvert.SerializeObject("Не получилось открыть документ  " + data.Document_Path)
					};
				}
				
				//Делаем документ активным
				doc.Activate();
				//Очищаем диагностику, связанную с расчетными моделями и другими действиями
				doc.Diagnostics.RemoveAll();
				//Начинаем транзакцию между документом и приложением
				doc.BeginChanges("");

				//Если получены значения переменных - ищем их в проекте по id и устанавливаем новое значение.
				//Если полученный параметр не найден в проекте (был переименован\удален) - выдаем сообщение об ошибке.
				foreach (var key in Inputs.Keys)
				{
					// Keys that do not parse as an ObjectId are skipped without notice; a key that
					// parses but names no Variable ends the request with an Error before
					// regeneration.
					if (ObjectId.TryParse(key, out ObjectId id))
					{
						double value = Inputs[key];
						// An object of another type is turned into null by the as-cast and so
						// gives the same not-found error.
						Variable variable = doc.GetObjectById(id) as Variable;
						if (variable == null)
						{
							return new Response(ResponseStatus.Error)
							{
								Data = "В проекте не найден параметр " + id.ToString() + " = " + value.ToString()
							};
						}
						// Values are assigned one after another, and the full regeneration below
						// then rebuilds the model from all of them.
						variable.RealValue = value;
					}
				}
				//Делаем полное перестроение проекта
				RegenerateOptions regenerateOptions = new RegenerateOptions();
				regenerateOptions.Full = true;
				doc.Regenerate(regenerateOptions);
				//Заканчиваем транзакцию
				doc.EndChanges();

				//Добавляем полученные диагностику из проекта (появившуюся при перестроении) в список возможных ошибок
				var diagnostics = doc.Diagnostics.ToList();
				// Diagnostics were cleared before the changes began, so every entry here comes
				// from this rebuild; even one entry fails the request before any study is solved
				// or file exported.
				if (diagnostics.Count > 0)
				{
					//Показываем все происходящие ошибки при перестроении
					StringBuilder errorBuilder = new StringBuilder();
					foreach (var diagnostic in diagnostics)
					{
						// Id may be null, in which case the null-conditional gives an empty string
						// and the line reads "Ошибка : " followed by the message.
						errorBuilder.AppendLine("Ошибка " + diagnostic.Id?.ToString() + ": " + diagnostic.Message);
					}

					//Выводим ошибку при перестроении, независимо от статуса проекта (открыт - закрыт)
					return new Response(ResponseStatus.Error)
					{
						Data = "Ошибка при перестроении проекта: \n" + errorBuilder.ToString()
					};
				}

				//Если была указана расчетная модель - вызываем функцию для ее расчета
				if (!string.IsNullOrEmpty(StudyName) && !StudyName.Equals(NotUsedCAE))
				{
					//Расчетные модели типа MDA
					
					//Вызываем функцию расчета MDA-модели
					if (StudyName.StartsWith("MDA:"))
					{
						// Only a "MDA:" or "FEM:" prefix picks a solver; a name with neither skips
						// both branches and the request continues as if no study were chosen.
						Response response = CalcMDA(doc, StudyName);
						//Если возникли ошибки - сразу возвращаем их
						if (response.Status != ResponseStatus.OK)
						{
							return response;
						}
					}
					//Расчетные модели типа FEM

					//Вызываем функцию расчетов FEM-моделей проекта для проекта
					if (StudyName.StartsWith("FEM:"))
					{
						Response response = CalcFEM(doc, StudyName);
						//Если возникли ошибки - сразу возвращаем их
						if (response.Status != ResponseStatus.OK)
						{
							return response;
						}
					}
				}

				//Файл со входными и выходными параметрами в проекте
				StringBuilder resBuilder = new StringBuilder();
				// Uses the same computed-variable test as the OutParams loop in GetDocData and
				// writes one "id=value" line each, e.g. "<id>=12.5" in invariant format.
				foreach (Variable variable in doc.GetVariables())
				{
					//если это параметр типа Число и не скрытый
					if (variable.IsReal && !variable.Hidden)
					{
						if (!double.TryParse(variable.Expression, out double d) ||
							//если это не константа и имя этого параметра не пустое - пишем в файл выходных параметров
							d != variable.RealValue)
						{
							if (!string.IsNullOrEmpty(variable.Name))
							{
								resBuilder.AppendLine(variable.ObjectId.ToString() + "=" + variable.RealValue.ToString());
							}
						}
					}
				}
				

				//Создаем дополнительные файлы
				GenerateAddFiles(doc, Options);

				//При необходимости - сохранить проект перед закрытием. 
				if (Options != null && Options.Count > 0)
				{
					// prj_save is read here, not in GenerateAddFiles, and the save comes after the
					// exports, so the saved document keeps the values applied from Inputs.
					if (GetOptValue(Options, "prj_save"))
					{
						//Сохраняем документ заново
						doc.Save();
					}
				}

				//Возвращаем, измененный в процессе обработки файл с входными и выходными параметрами
				return new Response(ResponseStatus.OK)
				{
					Format = "json",
					Data = JsonConvert.SerializeObject(resBuilder.ToString())
				};
			}
			catch (Exception ex)
			{
				// Unlike GetDocData, the text returned here omits the stack trace.
				return new Response(ResponseStatus.Error)
				{
					Format = "json",
					Data = JsonConvert.SerializeObject("Ошибка на стороне сервера: " + ex.Message)
				};
			}
			finally
			{
				// Runs on every exit, including the early Error returns, so the document is closed
				// after each request.
				if (doc != null)
				{
					doc.Close();
				}
			}
		}

		//Функция расчета FEM-моделей проекта.
		static Response CalcFEM(Document doc, string name)
		{
			// Strips the prefix added by GetDocData, e.g. "FEM: Beam" becomes "Beam", which is
			// then compared exactly with study names.
			name = name.Replace("FEM: ", "");
			// Solving gets its own BeginChanges/EndChanges pair, opened after the rebuild's pair
			// has ended.
			doc.BeginChanges("");
			foreach (var study in doc.GetCAEStudies())
			{
				// Only the first study with a matching name is solved; if none matches, nothing is
				// solved and OK is still returned.
				if (name.Equals(study.Name))
				{
					// The study is made active, its old results cleared and its mesh updated
					// before Solve runs on it.
					study.IsActive = true;
					study.ClearResults();
					study.UpdateMesh();
					//Выполняем анализ, заданный в расчетной модели
					study.Solve();
					// Diagnostics are document-wide, but the rebuild already returned on any
					// entry, so entries here come from meshing or solving.
					var diagnostics = doc.Diagnostics.ToList();
					if (diagnostics.Count > 0)
					{
						StringBuilder errorBuilder = new StringBuilder();
						foreach (var diagnostic in diagnostics)
						{
							errorBuilder.AppendLine("Ошибка " + diagnostic.Id?.ToString() + ": " + diagnostic.Message);
						}
						return new Response(ResponseStatus.Error)
						{
							Data = "Ошибка при решении задачи анализа: \n" + errorBuilder.ToString()
						};
					}
					else
					{
						// Stops the search once the matching study has solved without diagnostics.
						break;
					}
				}
			}
			doc.EndChanges();
			return new Response(ResponseStatus.OK);
		}

		//Функция расчета MDA-моделей проекта.
		static Response CalcMDA(Document doc, string name)
		{
			// Same flow as CalcFEM but over dynamic studies, with no mesh step before Solve.
			name = name.Replace("MDA: ", "");
			doc.BeginChanges("");
			foreach (var study in doc.GetDynamicStudies())
			{
				if (name.Equals(study.Name))
				{
					study.IsActive = true;
					study.ClearResults();
					study.Solve();
					var diagnostics = doc.Diagnostics.ToList();
					if (diagnostics.Count > 0)
					{
						StringBuilder errorBuilder = new StringBuilder();
						foreach (var diagnostic in diagnostics)
						{
							errorBuilder.AppendLine("Ошибка " + diagnostic.Id?.ToString() + ": " + diagnostic.Message);
						}
						return new Response(ResponseStatus.Error)
						{
							Data = "Ошибка при решении задачи анализа: \n" + errorBuilder.ToString()
						};
					}
					else
					{
						break;
					}
				}
			}
			doc.EndChanges();
			return new Response(ResponseStatus.OK);
		}



		//Функция, определяющая, пришло ли от сервера сообщение об создании дополнительных файлов или нет
		static bool GetOptValue(Dictionary<string, bool> Options, string key)
		{
			// A missing key counts as false; Options must not be null, which both callers check
			// before calling.
			if (Options.TryGetValue(key, out bool value))
			{
				return value;
			}
			return false;
		}

		//Функция, создающая дополнительные файлы - картинку проекта, проект в других форматах (igs, vrml, stp, stl, x_t)
		static void GenerateAddFiles(Document doc, Dictionary<string, bool> Options)
		{
			// Null or empty options mean no exports; otherwise each known key set to true triggers
			// one export, unknown keys are ignored, and files go next to the document.
			if (Options == null || Options.Count <= 0)
			{
				return;
			}

			//Если 3d_prv - генерируем картинку в bmp, дожидаемся генерации и затем конвертируем в расширение jpeg, а начальное удаляем
			if (GetOptValue(Options, "3d_prv"))
			{
				// 3d_prv is not among the file entries GetDocData advertises; it produces a JPEG
				// preview.
				GeneratePreviewImage(doc);
			}
			if (GetOptValue(Options, "vrml"))
			{
				GenerateVRML(doc);
			}
			if (GetOptValue(Options, "igs"))
			{
				GenerateIGES(doc);
			}
			if (GetOptValue(Options, "prsld"))
			{
				GenerateParaSolid(doc);
			}
			if (GetOptValue(Options, "stp"))
			{
				GenerateStep(doc);
			}
			if (GetOptValue(Options, "stl"))
			{
				GenerateStl(doc); 
			}
		}

		//Функции, где идет генерация картинок и их конвертация, а также генерация файлов в других форматах
		static void GeneratePreviewImage(Document doc)
		{
			var view = doc.ActiveView;
			// Without an active view there is nothing to render, so no preview is written.
			if (view == null)
			{
				return;
			}

			ExportToBitmap3D bmpTarget = new ExportToBitmap3D(view);

			// For a document whose base name is part, the image is part.bmp in the document's
			// folder, and part.jpg is written later.
			string targetPath = Path.Combine(doc.FilePath, Path.GetFileNameWithoutExtension(doc.FileName) + ".bmp");
			if (!bmpTarget.Export(targetPath))
			{   //если не получилось выгрузить картинку - выходим из выполнения
				return;
			}

			//Конвертация картинки
			using (Image image = System.Drawing.Image.FromFile(targetPath))
			{
				string jpgPath = Path.Combine(doc.FilePath, Path.GetFileNameWithoutExtension(doc.FileName) + ".jpg");
				// The JPEG is saved inside the using block, and the Image is disposed before the
				// BMP is deleted, because Image.FromFile keeps its source file locked while the
				// Image lives.
				image.Save(jpgPath, ImageFormat.Jpeg);
			}
			//Очищаем папку - удаляем исходный файл картинки
			if (File.Exists(targetPath))
			{
				File.Delete(targetPath);
			}
		}
		static void GenerateIGES(Document doc)
		{
			ExportToIGES igsTarget = doc.ExportToIGES;
			string igsPath = Path.Combine(doc.FilePath, Path.GetFileNameWithoutExtension(doc.FileName) + ".igs");
			// The result of the IGES, Parasolid, STEP and STL exports is not checked; only the
			// VRML export reacts to failure.
			igsTarget.Export(igsPath);
		}
		static void GenerateVRML(Document doc)
		{
			ExportToVRML vrmlTarget = doc.ExportToVRML;

			// Configured for a plain, unarchived file with model edges and materials, but without
			// decorations or light sources.
			vrmlTarget.Archive = false;
			vrmlTarget.ExportDecorations = false;
			vrmlTarget.ExportLightSources = false;
			vrmlTarget.CacheObjects = true;
			vrmlTarget.ExportModelEdges = true;
			vrmlTarget.ExportMaterials = true;

			string vrmlPath = Path.Combine(doc.FilePath, Path.GetFileNameWithoutExtension(doc.FileName) + ".wrl");
			if (!vrmlTarget.Export(vrmlPath)) // если не получилось выгрузить в wrl - показываем в нашем приложении результат 
			{
				// On failure the host application shows an error dialog; the REST response still
				// reports success.
				doc.ShowLastErrorDialog();
			}
		}
		static void GenerateParaSolid(Document doc)
		{
			ExportToParasolid parasolidTarget = doc.ExportToParasolid;
			string parasolidPath = Path.Combine(doc.FilePath, Path.GetFileNameWithoutExtension(doc.FileName) + ".x_t");
			parasolidTarget.Export(parasolidPath);
		}
		static void GenerateStep(Document doc)
		{
			ExportToSTEP stepTarget = doc.ExportToSTEP;
			string stepPath = Path.Combine(doc.FilePath, Path.GetFileNameWithoutExtension(doc.FileName) + ".stp");
			stepTarget.Export(stepPath);
		}
		static void GenerateStl(Document doc)
		{
			ExportToSTL stlTarget = doc.ExportToSTL;
			string stlPath = Path.Combine(doc.FilePath, Path.GetFileNameWithoutExtension(doc.FileName) + ".stl");
			stlTarget.Export(stlPath);
		}


        /// <summary>
        /// Shared sentinel: GetDocData puts it first in the study list, and
        /// RebuildCADAndSolveStudies treats a StudyName equal to it as no study.
        /// </summary>
        public static readonly string NotUsedCAE = "not used";

        /// <summary> Класс StudyData - класс описывает входную информацию от сервера.
        /// Сериализованный JSON-формат, описывающий информацию о создаваемом проекте. 
        /// Внутри JSON лежат следующие параметры:
        /// Document_Path - путь к создаваемому файлу (NULL или пустая строка, если файл не существует); 
        /// StudyName - имя расчетной модели (может отсутствовать); 
        /// Inputs – Hash параметров: {ID_параметра => Новое_значение_параметра}. 
        /// Options – Hash параметров: Имя_параметра => Значение. Список предопределённых значений будет определён дополнительно. 
        /// </summary>
        public class StudyData
		{
			/// <summary>
			/// Property names are the JSON field names Newtonsoft.Json binds from the request body.
			/// </summary>
			public string Document_Path { get; set; }
			/// <summary>
			/// Keys are ObjectId strings, as sent in the id attributes of GetDocData's XML; values
			/// are applied as RealValue.
			/// </summary>
			public Dictionary<String, double> Inputs { get; set; }
			public string StudyName { get; set; }
			/// <summary>
			/// The keys read are vrml, igs, prsld, stp, stl, 3d_prv and prj_save; missing keys
			/// count as false.
			/// </summary>
			public Dictionary<String, bool> Options { get; set; }
		}


        /// <summary> Класс DataContainer - класс описывает выходную информацию на сервер.
        /// Сериализованный JSON-формат, описывающий результат, который надо вернуть в ответ сервера. 
        /// Внутри JSON лежат следующие параметры:
        /// InputXml - xml-содержимое для входного файла; 
        /// OutputXml - xml-содержимое для выходного файла; 
        /// CaeStudies - массив имен расчетных моделей, может быть пустым, но не равным NULL. 
        /// </summary>
        public class DataContainer
		{
			public string InputXml { get; set; }
			public string OutputXml { get; set; }
			/// <summary>
			/// When built by GetDocData it always holds at least the NotUsedCAE entry.
			/// </summary>
			public List<string> CaeStudies { get; set; }
		}
	}
}
