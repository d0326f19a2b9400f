/*
 * Runs a background thread that takes messages one at a time from a locked queue and raises
 * OnMessage for each, waiting 10 ms after every pass. Producers call Enqueue, which expects Start
 * to have created the thread. Stop or AnnounceStop sets the flag that ends the loop, after which
 * new and pending messages are dropped.
 */
using nmProjInfo;
using nmShared;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;



namespace nmCore
{
	public class iosoDispatcher
	{
		/// <summary>
		/// A named message plus its parameter map. The constructor replaces the default dictionary
		/// with the one it is given.
		/// </summary>
		public class iosoMessage
		{
			public string Name;
			public Dictionary<string, object> Parameters = new Dictionary<string, object>();

			public iosoMessage(string name, Dictionary<string, object> parameters)
			{
				Name = name;
				Parameters = parameters;
			}

			/// <summary>
			/// Example: a message named Run with parameter id = 5 gives a header line, then a
			/// tab-indented line reading id: 5. Null values print as [null].
			/// </summary>
			public override string ToString()
			{
				StringBuilder sb = new StringBuilder();
				sb.Append("Message: " + Name + "\r\n");
				foreach (KeyValuePair<string, object> pair in Parameters)
				{
					sb.Append("\t" + pair.Key + ": " + ((pair.Value == null) ? "[null]" : pair.Value.ToString()) + "\r\n");
				}
				return sb.ToString();
			}
		}

		Thread _thread;
		/// <summary>
		/// Set by Stop and AnnounceStop, and read by the loop, Enqueue and RaiseOnMessage. Only
		/// Start clears it again.
		/// </summary>
		bool _stop;
		Queue<iosoMessage> _queue = new Queue<iosoMessage>();

		public iosoLog.nmLog Log;

		public iosoDispatcher() { }


		~iosoDispatcher()
		{
			Stop(5000, true); //иногда Dispatcher зависает, потому что поток "спит" на nmShared.nmThreadHlpr.WaitMSec(10, true)
		}

		/// <summary>
		/// Takes at most one message per pass, then waits 10 ms.
		/// </summary>
		void ThreadFunc(object data)
		{
			nmProjInfoCls.AddToLog("iosoDispatcher. ThreadFunc started");
			while (!_stop)
			{
				iosoMessage message = null;
				lock (_queue)
				{
					if (_queue.Count > 0) { message = _queue.Dequeue(); }
				}

				if (message != null)
				{
					// Raised outside the lock, so producers can keep enqueuing while a handler
					// runs.
					RaiseOnMessage(message);
				}

				nmThreadHlpr.WaitMSec(10, true);

			}

			nmProjInfoCls.AddToLog("iosoDispatcher.ThreadFunc => Clear()");
			lock (_queue)
			{
				_queue.Clear();
			}
		}

		public void Enqueue(iosoMessage message)
		{
			if (_stop)
			{
				nmProjInfoCls.AddToLog("IGNORED (_stop). iosoDispatcher.Enqueue. " + message.Name + "\r\n" + message.ToString()); return;
			}


			// These only log an assertion when the thread is missing or dead. The message is still
			// queued.
			nmProjInfoCls.AddToLogAssertIf("iosoDispatcher.Enqueue (null == _thread).", null == _thread);
			nmProjInfoCls.AddToLogAssertIf("iosoDispatcher.Enqueue (!_thread.IsAlive).", (null != _thread) && !_thread.IsAlive);

			lock (_queue)
			{
				_queue.Enqueue(message);
			}
		}

		public void Start()
		{
			nmProjInfoCls.AddToLog("iosoDispatcher.Start");

			// Restarting stops a live thread first, with a 5 second wait followed by Abort.
			if ((null != _thread) && _thread.IsAlive)
			{
				Stop(5000, true);
			}

			_stop = false;

			_thread = new Thread(ThreadFunc);
			_thread.Name = nameof(iosoDispatcher);
			// The thread gets a clone of the caller's culture with a dot as decimal separator, so
			// 1.5 is never formatted as 1,5 on that thread.
			CultureInfo culture = (CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
			culture.NumberFormat.NumberDecimalSeparator = ".";
			_thread.CurrentCulture = culture;

			_thread.Start();
		}

		/// <summary>Возвращает значение, показывающее была ли подана команда на остановку потока</summary>
		public bool Stopped { get { return _stop; } }

		public void AnnounceStop()
		{
			nmProjInfoCls.AddToLog("iosoDispatcher.AnnounceStop");
			//Если поток ждёт окончания MTInvoke, то дальнейшая работа не произойдёт вообще
			//Поэтому, перед ожиданием окончания потока мы просто устанавливаем _stop = true
			_stop = true;
		}

		public void Stop(
				int timeoutMs = Timeout.Infinite
				,
				bool abortIfExceeded = false
			)
		{
			nmProjInfoCls.AddToLog("iosoDispatcher.Stop");
			
			_stop = true; //Подаём команду на остановку потока

			if ((_thread != null) && _thread.IsAlive)
			{
                // Join is skipped when Stop runs on the dispatcher thread itself, since a thread
                // cannot wait for its own end.
                if (Thread.CurrentThread.ManagedThreadId != _thread.ManagedThreadId)
                {
                    _thread.Join(timeoutMs); // Ждём, когда поток завершится				
                }
				
				// Abort is called whenever the flag is true and the thread was alive before the
				// wait, whether or not Join finished in time.
				if(abortIfExceeded)	_thread.Abort();
			}

			nmProjInfoCls.AddToLog("iosoDispatcher.Stop => Clear()");
			// Messages not yet taken are discarded here, even if the thread is still running.
			lock (_queue)
			{
				_queue.Clear();
			}
		}

		public delegate void EventHandler_OnMessage(object sender, iosoMessage message);
		public event EventHandler_OnMessage OnMessage;
		protected virtual void RaiseOnMessage(iosoMessage message)
		{
			// Messages reaching this point after a stop are logged with an IGNORED prefix and not
			// raised.
			if (null != Log) { Log.Add((_stop ? "IGNORED (_stop). " : "") + "iosoDispatcher.RaiseOnMessage: " + message.Name + "\r\n" + message.ToString()); }
			if (_stop) { return; }
			if (null != OnMessage) MTDelegate.Invoke(OnMessage, this, message);
		}

	}
}
