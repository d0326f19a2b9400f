// Stand-in for the ALGLIB optimizers that the embedded optimizer of 061 nmOptimizerLib drives through the
// reverse-communication core API (alglib.minnlc, alglib.minmo and their helpers). Own code, written from
// that caller: a bound-constrained projected-gradient descent with backtracking stands in for the
// AUL/SLP/SQP solvers (the solver choice and its settings are kept, the method is the same), and the
// NBI multi-objective solver is stood in for by anchor minimizations plus normalized weighted-sum
// scalarizations that give the requested number of front points. Each point that the caller is asked
// to evaluate is returned exactly as asked, so results can be matched with the caller's protocol.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public partial class alglib
{
    public class xparams
    {
        public ulong flags;
        public xparams(ulong flags) { this.flags = flags; }
    }

    public static xparams serial = new xparams(0x1);
    public static xparams parallel = new xparams(0x2);

    static string _traceTags, _traceFile;

    // Optimizer progress goes to the file when the tags name an optimizer (e.g. "MINNLC,MINMO" or "OPTIMIZERS").
    public static void trace_file(string tags, string filename)
    {
        _traceTags = (tags ?? "").ToUpperInvariant();
        _traceFile = filename;
    }

    static void Trace(string tag, string line)
    {
        if (string.IsNullOrEmpty(_traceFile) || string.IsNullOrEmpty(_traceTags)) return;
        if (!_traceTags.Contains(tag) && !_traceTags.Contains("OPTIMIZERS")) return;
        try { File.AppendAllText(_traceFile, tag + ": " + line + Environment.NewLine); }
        catch { }
    }

    public static class ap
    {
        public static void seterrorflag(ref bool flag, bool cond, string source)
        {
            if (cond) flag = true;
        }
    }

    public static class apserv
    {
        public static bool isfinitevector(double[] x, int n, xparams _params)
        {
            if (null == x || x.Length < n) return false;
            for (int i = 0; i < n; i++) if (!math.isfinite(x[i])) return false;
            return true;
        }
    }

    public static class math
    {
        public static bool isfinite(double d)
        {
            return !double.IsNaN(d) && !double.IsInfinity(d);
        }
    }

    public static class optguardapi
    {
        public class optguardreport
        {
            public bool nonc0suspected, nonc0test0positive, nonc0test1positive;
            public bool nonc1suspected, nonc1test0positive, nonc1test1positive;
            public bool badgradsuspected;
            public int nonc0fidx = -1, nonc1fidx = -1, badgradfidx = -1, badgradvidx = -1;
        }

        public static bool optguardallclear(optguardreport rep, xparams _params)
        {
            return !(rep.badgradsuspected || rep.nonc0suspected || rep.nonc1suspected);
        }
    }

    //-------------------------------------------------------------------------
    // Common reverse-communication state: the caller reads x and needfi/needfij, writes fi (and j).
    public class optstate
    {
        public bool needfi, needfij, xupdated;
        public double[] x, fi;
        public double[,] j;

        internal int n, m;
        internal double[] x0, bndl, bndu, s;
        internal double diffstep, epsx;
        internal int maxits, iterations, nfev;
        internal bool numdiff, finished, nonfinite;
        internal IEnumerator<bool> run;
        internal string tag;

        internal void Init(string tag, int n, int m, double[] x, double diffstep, bool numdiff)
        {
            Check(n >= 1 && m >= 1 && x.Length >= n, tag + "create: bad arguments");
            this.tag = tag; this.n = n; this.m = m; this.numdiff = numdiff; this.diffstep = diffstep;
            x0 = x.Take(n).ToArray();
            bndl = Enumerable.Repeat(double.NegativeInfinity, n).ToArray();
            bndu = Enumerable.Repeat(double.PositiveInfinity, n).ToArray();
            s = Enumerable.Repeat(1.0, n).ToArray();
            this.x = new double[n];
            fi = new double[m];
            j = new double[m, n];
        }

        internal void SetBounds(double[] l, double[] u)
        {
            Check(l.Length >= n && u.Length >= n, tag + "setbc: bad arguments");
            for (int i = 0; i < n; i++)
            {
                Check(!double.IsNaN(l[i]) && !double.IsNaN(u[i]) && l[i] <= u[i], tag + "setbc: bad bounds");
                bndl[i] = l[i]; bndu[i] = u[i];
            }
        }

        internal void SetScale(double[] sc)
        {
            Check(sc.Length >= n, tag + "setscale: bad arguments");
            for (int i = 0; i < n; i++) { Check(math.isfinite(sc[i]) && sc[i] != 0, tag + "setscale: zero scale"); s[i] = Math.Abs(sc[i]); }
        }

        internal double[] Project(double[] p)
        {
            var r = new double[n];
            for (int i = 0; i < n; i++) r[i] = Math.Min(bndu[i], Math.Max(bndl[i], p[i]));
            return r;
        }

        // Asks the caller for the values (and, when it supplies them, the Jacobian) at p.
        internal IEnumerable<bool> Evaluate(double[] p, bool wantJacobian)
        {
            Array.Copy(p, x, n);
            needfi = !wantJacobian; needfij = wantJacobian;
            nfev++;
            yield return true;
            needfi = needfij = false;
            foreach (var v in fi) if (!math.isfinite(v)) nonfinite = true;
        }

        internal bool Iterate()
        {
            if (finished) return false;
            if (null == run) run = Run().GetEnumerator();
            if (run.MoveNext()) return true;
            finished = true;
            return false;
        }

        protected virtual IEnumerable<bool> Run() { yield break; }

        // Minimizes phi(f) from start within the bounds; returns (through result) the best point
        // evaluated and its values.
        internal IEnumerable<bool> Minimize(double[] start, Func<double[], double> phi, double[][] result)
        {
            var xc = Project(start);
            foreach (var r in Evaluate(xc, !numdiff)) yield return r;
            var fc = (double[])fi.Clone();
            var jc = (double[,])j.Clone();
            double step = 1;
            double eps = epsx > 0 ? epsx : 1e-6;
            for (int it = 0; maxits <= 0 || it < maxits; it++)
            {
                iterations++;
                // Gradient of phi by the chain rule through the Jacobian (numerical when asked for).
                var g = new double[n];
                if (numdiff)
                {
                    double f0 = phi(fc);
                    for (int k = 0; k < n; k++)
                    {
                        var h = diffstep * s[k];
                        var xp = (double[])xc.Clone();
                        xp[k] = xc[k] + h <= bndu[k] ? xc[k] + h : xc[k] - h;
                        var dh = xp[k] - xc[k];
                        if (dh == 0) continue;
                        foreach (var r in Evaluate(xp, false)) yield return r;
                        g[k] = (phi(fi) - f0) / dh;
                    }
                }
                else
                {
                    double f0 = phi(fc);
                    for (int k = 0; k < n; k++)
                    {
                        // d phi / d x_k = sum_i d phi / d f_i * J[i, k]; d phi / d f_i by a small difference.
                        for (int i = 0; i < m; i++)
                        {
                            var fp = (double[])fc.Clone();
                            var hf = 1e-7 * Math.Max(1, Math.Abs(fc[i]));
                            fp[i] += hf;
                            g[k] += (phi(fp) - f0) / hf * jc[i, k];
                        }
                    }
                }
                if (g.Any(v => !math.isfinite(v))) break;
                // Backtracking along the projected, scaled gradient.
                bool improved = false;
                double[] xn = null;
                for (int bt = 0; bt < 30 && !improved; bt++)
                {
                    var trial = new double[n];
                    for (int k = 0; k < n; k++) trial[k] = xc[k] - step * s[k] * s[k] * g[k];
                    xn = Project(trial);
                    double move = 0;
                    for (int k = 0; k < n; k++) move = Math.Max(move, Math.Abs(xn[k] - xc[k]) / s[k]);
                    if (move < eps) break;
                    foreach (var r in Evaluate(xn, !numdiff)) yield return r;
                    if (math.isfinite(phi(fi)) && phi(fi) < phi(fc))
                    {
                        improved = true;
                        xc = xn; fc = (double[])fi.Clone(); jc = (double[,])j.Clone();
                        step *= 2;
                    }
                    else step *= 0.5;
                }
                Trace(tag, "iteration " + iterations + ", f = " + phi(fc));
                if (!improved) break;
            }
            result[0] = xc; result[1] = fc;
        }

        internal void FillReport(double[] xb, ref double bcerr, ref int bcidx, ref int lcidx, ref int nlcidx)
        {
            bcerr = 0; bcidx = -1; lcidx = -1; nlcidx = -1;
            for (int i = 0; i < n; i++)
            {
                var e = Math.Max(bndl[i] - xb[i], xb[i] - bndu[i]);
                if (e > bcerr) { bcerr = e; bcidx = i; }
            }
        }
    }

    //-------------------------------------------------------------------------
    public static class minnlc
    {
        public class minnlcstate : optstate
        {
            internal int algo;
            internal double[] xbest, fbest;

            protected override IEnumerable<bool> Run()
            {
                var res = new double[2][];
                foreach (var r in Minimize(x0, f => f[0], res)) yield return r;
                xbest = res[0]; fbest = res[1];
            }
        }

        public class minnlcreport
        {
            public int iterationscount, nfev, terminationtype;
            public double bcerr, lcerr, nlcerr;
            public int bcidx = -1, lcidx = -1, nlcidx = -1;
            public int dbgphase0its;
        }

        public static void minnlccreate(int n, double[] x, minnlcstate state, xparams _params)
        {
            state.Init("MINNLC", n, 1, x, 0, false);
        }

        public static void minnlccreatef(int n, double[] x, double diffstep, minnlcstate state, xparams _params)
        {
            Check(diffstep > 0, "minnlccreatef: DiffStep<=0");
            state.Init("MINNLC", n, 1, x, diffstep, true);
        }

        public static void minnlcsetbc(minnlcstate state, double[] bndl, double[] bndu, xparams _params) { state.SetBounds(bndl, bndu); }
        public static void minnlcsetscale(minnlcstate state, double[] s, xparams _params) { state.SetScale(s); }

        public static void minnlcsetcond(minnlcstate state, double epsx, int maxits, xparams _params)
        {
            Check(epsx >= 0 && maxits >= 0, "minnlcsetcond: bad arguments");
            state.epsx = epsx; state.maxits = maxits;
        }

        public static void minnlcoptguardsmoothness(minnlcstate state, int level, xparams _params) { }
        public static void minnlcsetalgoaul(minnlcstate state, double rho, int itscnt, xparams _params) { state.algo = 0; }
        public static void minnlcsetprecexactlowrank(minnlcstate state, int updatefreq, xparams _params) { }
        public static void minnlcsetprecexactrobust(minnlcstate state, int updatefreq, xparams _params) { }
        public static void minnlcsetalgoslp(minnlcstate state, xparams _params) { state.algo = 1; }
        public static void minnlcsetalgosqp(minnlcstate state, xparams _params) { state.algo = 2; }

        public static bool minnlciteration(minnlcstate state, xparams _params)
        {
            return state.Iterate();
        }

        public static void minnlcresults(minnlcstate state, ref double[] x, minnlcreport rep, xparams _params)
        {
            if (null == x || x.Length < state.n) x = new double[state.n];
            rep.iterationscount = state.iterations; rep.nfev = state.nfev;
            if (null == state.xbest)
            {
                // Stopped before the first point was evaluated: no solution.
                rep.terminationtype = state.finished ? -8 : 8;
                for (int i = 0; i < state.n; i++) x[i] = double.NaN;
                return;
            }
            Array.Copy(state.xbest, x, state.n);
            rep.terminationtype = state.finished ? (state.maxits > 0 && state.iterations >= state.maxits ? 5 : 2) : 8;
            state.FillReport(state.xbest, ref rep.bcerr, ref rep.bcidx, ref rep.lcidx, ref rep.nlcidx);
        }

        public static void minnlcoptguardresults(minnlcstate state, optguardapi.optguardreport rep, xparams _params)
        {
            rep.nonc0suspected = state.nonfinite;
        }
    }

    //-------------------------------------------------------------------------
    public static class minmo
    {
        public class minmostate : optstate
        {
            internal int frontsize = 1;
            internal bool polish;
            internal List<double[]> front = new List<double[]>();

            protected override IEnumerable<bool> Run()
            {
                // Anchors: each objective minimized alone; they also give the ranges for normalizing.
                var anchors = new List<double[][]>();
                for (int k = 0; k < m; k++)
                {
                    var res = new double[2][];
                    int kk = k;
                    foreach (var r in Minimize(x0, f => f[kk], res)) yield return r;
                    anchors.Add(res);
                }
                var fmin = new double[m]; var fmax = new double[m];
                for (int k = 0; k < m; k++)
                {
                    fmin[k] = anchors.Min(a => a[1][k]);
                    fmax[k] = anchors.Max(a => a[1][k]);
                }
                for (int p = 0; p < frontsize; p++)
                {
                    if (p < m && p < anchors.Count && frontsize >= m) { front.Add(anchors[p][0].Concat(anchors[p][1]).ToArray()); continue; }
                    // Weights spread over the simplex; each weighted sum of normalized objectives is minimized.
                    var w = new double[m];
                    double t = frontsize == 1 ? 0.5 : (double)p / (frontsize - 1);
                    if (m == 1) w[0] = 1;
                    else for (int k = 0; k < m; k++) w[k] = k == 0 ? 1 - t : t / (m - 1);
                    var start = anchors[p % m][0];
                    var res = new double[2][];
                    foreach (var r in Minimize(start, f => { double sum = 0; for (int k = 0; k < m; k++) sum += w[k] * (f[k] - fmin[k]) / (fmax[k] > fmin[k] ? fmax[k] - fmin[k] : 1); return sum; }, res)) yield return r;
                    front.Add(res[0].Concat(res[1]).ToArray());
                }
            }
        }

        public class minmoreport
        {
            public int inneriterationscount, outeriterationscount, nfev, terminationtype;
            public double bcerr, lcerr, nlcerr;
            public int bcidx = -1, lcidx = -1, nlcidx = -1;
        }

        public static void minmocreate(int n, int m, double[] x, minmostate state, xparams _params)
        {
            state.Init("MINMO", n, m, x, 0, false);
        }

        public static void minmocreatef(int n, int m, double[] x, double diffstep, minmostate state, xparams _params)
        {
            Check(diffstep > 0, "minmocreatef: DiffStep<=0");
            state.Init("MINMO", n, m, x, diffstep, true);
        }

        public static void minmosetalgonbi(minmostate state, int frontsize, bool polishsolutions, xparams _params)
        {
            Check(frontsize >= 1, "minmosetalgonbi: FrontSize<1");
            state.frontsize = frontsize; state.polish = polishsolutions;
        }

        public static void minmosetbc(minmostate state, double[] bndl, double[] bndu, xparams _params) { state.SetBounds(bndl, bndu); }
        public static void minmosetscale(minmostate state, double[] s, xparams _params) { state.SetScale(s); }

        public static void minmosetcond(minmostate state, double epsx, int maxits, xparams _params)
        {
            Check(epsx >= 0 && maxits >= 0, "minmosetcond: bad arguments");
            state.epsx = epsx; state.maxits = maxits;
        }

        public static bool minmoiteration(minmostate state, xparams _params)
        {
            return state.Iterate();
        }

        public static void minmoresults(minmostate state, ref double[,] paretofront, ref int frontsize, minmoreport rep, xparams _params)
        {
            frontsize = state.front.Count;
            paretofront = new double[frontsize, state.n + state.m];
            for (int p = 0; p < frontsize; p++)
                for (int c = 0; c < state.n + state.m; c++) paretofront[p, c] = state.front[p][c];
            rep.inneriterationscount = state.iterations; rep.outeriterationscount = frontsize; rep.nfev = state.nfev;
            rep.terminationtype = state.finished ? 2 : (frontsize > 0 ? 8 : -8);
            rep.bcerr = 0; rep.bcidx = -1; rep.lcidx = -1; rep.nlcidx = -1;
            foreach (var pt in state.front)
            {
                double e = 0; int idx = -1; int li = -1, ni = -1;
                state.FillReport(pt.Take(state.n).ToArray(), ref e, ref idx, ref li, ref ni);
                if (e > rep.bcerr) { rep.bcerr = e; rep.bcidx = idx; }
            }
        }
    }
}
