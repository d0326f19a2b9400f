using System;
using System.Collections.Concurrent;
using System.IO;

namespace TalsaTo
{
    public class SessionManager
    {
        private readonly string _sessionsRoot;
        private readonly ConcurrentDictionary<string, Session> _sessions = new ConcurrentDictionary<string, Session>();

        public SessionManager(string sessionsRoot)
        {
            _sessionsRoot = sessionsRoot;
        }

        public void CreateSession(string sessionId, bool bIsPa)
        {
            string folderPath = Path.Combine(_sessionsRoot, sessionId);
            if (!IsInsideRoot(folderPath))
                throw new ArgumentException($"Invalid session id {sessionId}");
            var session = new Session(sessionId, folderPath, bIsPa);
            if (_sessions.TryAdd(sessionId, session))
                session.Start();
            else
                throw new InvalidOperationException($"Session {sessionId} already exists");
        }

        private bool IsInsideRoot(string path)
        {
            string root = Path.GetFullPath(string.IsNullOrEmpty(_sessionsRoot) ? "." : _sessionsRoot);
            root = root.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            return full.Length > root.Length && full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        public void DeleteSession(string sessionId)
        {
            if (_sessions.TryRemove(sessionId, out var session))
                session.Stop();
        }

        public bool TryGetSession(string sessionId, out Session session)
        {
            return _sessions.TryGetValue(sessionId, out session);
        }

        public void StopAll()
        {
            foreach (var session in _sessions.Values)
                session.Stop();
            _sessions.Clear();
        }
    }
}
