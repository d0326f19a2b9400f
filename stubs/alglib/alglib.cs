// Stand-in for the ALGLIB C# numerical library (class `alglib`), which no registry here serves.
// It holds only the members the project calls (032/057 CalraTo approximation algorithms): barycentric
// polynomial and Floater-Hormann rational interpolation and fitting, 1-D splines and spline fitting,
// IDW and RBF models, linear/nonlinear least squares. Own code, written from the callers; each routine
// does the real numerical work with plain textbook methods (dense solves), not the library's own.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

public partial class alglib
{
    //-------------------------------------------------------------------------
    public class alglibexception : Exception
    {
        public string msg;
        public alglibexception(string s) : base(s) { msg = s; }
    }

    static void Check(bool cond, string message)
    {
        if (!cond) throw new alglibexception(message);
    }

    //-------------------------------------------------------------------------
    // Dense linear algebra used by the routines below.
    static double[] Solve(double[,] a, double[] b)
    {
        int n = b.Length;
        var m = (double[,])a.Clone();
        var x = (double[])b.Clone();
        for (int k = 0; k < n; k++)
        {
            int p = k;
            for (int i = k + 1; i < n; i++) if (Math.Abs(m[i, k]) > Math.Abs(m[p, k])) p = i;
            if (p != k)
            {
                for (int j = 0; j < n; j++) { var t = m[k, j]; m[k, j] = m[p, j]; m[p, j] = t; }
                var tb = x[k]; x[k] = x[p]; x[p] = tb;
            }
            var piv = m[k, k];
            if (piv == 0) continue;
            for (int i = k + 1; i < n; i++)
            {
                var f = m[i, k] / piv;
                if (f == 0) continue;
                for (int j = k; j < n; j++) m[i, j] -= f * m[k, j];
                x[i] -= f * x[k];
            }
        }
        for (int k = n - 1; k >= 0; k--)
        {
            var s = x[k];
            for (int j = k + 1; j < n; j++) s -= m[k, j] * x[j];
            x[k] = m[k, k] == 0 ? 0 : s / m[k, k];
        }
        return x;
    }

    // min |A c - y|^2 + penalty: normal equations with a tiny ridge against rank deficiency.
    static double[] LeastSquares(double[,] a, double[] y, double[,] penalty = null)
    {
        int n = a.GetLength(0), m = a.GetLength(1);
        var ata = new double[m, m];
        var aty = new double[m];
        for (int i = 0; i < n; i++)
            for (int j = 0; j < m; j++)
            {
                var aij = a[i, j];
                if (aij == 0) continue;
                aty[j] += aij * y[i];
                for (int k = 0; k < m; k++) ata[j, k] += aij * a[i, k];
            }
        double diag = 0;
        for (int j = 0; j < m; j++) diag = Math.Max(diag, Math.Abs(ata[j, j]));
        for (int j = 0; j < m; j++)
        {
            if (null != penalty) for (int k = 0; k < m; k++) ata[j, k] += penalty[j, k];
            ata[j, j] += 1e-12 * (diag > 0 ? diag : 1);
        }
        return Solve(ata, aty);
    }

    static void Errors(Func<int, double> model, double[] y, out double rms, out double avg, out double avgrel, out double max)
    {
        rms = avg = avgrel = max = 0;
        int nrel = 0;
        for (int i = 0; i < y.Length; i++)
        {
            var e = model(i) - y[i];
            rms += e * e; avg += Math.Abs(e); max = Math.Max(max, Math.Abs(e));
            if (y[i] != 0) { avgrel += Math.Abs(e / y[i]); nrel++; }
        }
        if (y.Length > 0) { rms = Math.Sqrt(rms / y.Length); avg /= y.Length; }
        if (nrel > 0) avgrel /= nrel;
    }

    static void SortXY(ref double[] x, ref double[] y)
    {
        var xs = x; var ys = y;
        var idx = Enumerable.Range(0, xs.Length).OrderBy(i => xs[i]).ToArray();
        x = idx.Select(i => xs[i]).ToArray();
        y = idx.Select(i => ys[i]).ToArray();
    }

    //-------------------------------------------------------------------------
    // Barycentric interpolation: f(t) = sum(w_j y_j / (t - x_j)) / sum(w_j / (t - x_j)).
    [Serializable]
    public class barycentricinterpolant
    {
        public double[] x, y, w;
        public barycentricinterpolant make_copy()
        {
            return new barycentricinterpolant { x = (double[])x.Clone(), y = (double[])y.Clone(), w = (double[])w.Clone() };
        }
    }

    [Serializable]
    public class barycentricfitreport
    {
        public double taskrcond, rmserror, avgerror, avgrelerror, maxerror;
        public int dbest;
    }

    [Serializable]
    public class polynomialfitreport
    {
        public double taskrcond, rmserror, avgerror, avgrelerror, maxerror;
    }

    public static double barycentriccalc(barycentricinterpolant b, double t)
    {
        Check(null != b, "barycentriccalc: interpolant is not built");
        if (double.IsNaN(t)) return double.NaN;
        double num = 0, den = 0;
        for (int j = 0; j < b.x.Length; j++)
        {
            var d = t - b.x[j];
            if (d == 0) return b.y[j];
            var q = b.w[j] / d;
            num += q * b.y[j];
            den += q;
        }
        return num / den;
    }

    static barycentricinterpolant PolynomialFromNodes(double[] x, double[] y)
    {
        int n = x.Length;
        Check(n > 0 && y.Length >= n, "polynomialbuild: no points");
        var w = new double[n];
        var lo = x.Min(); var hi = x.Max();
        var scale = hi > lo ? 4.0 / (hi - lo) : 1.0;
        for (int j = 0; j < n; j++)
        {
            double p = 1;
            for (int k = 0; k < n; k++) if (k != j) p *= (x[j] - x[k]) * scale;
            Check(p != 0, "polynomialbuild: nodes must be distinct");
            w[j] = 1 / p;
        }
        return new barycentricinterpolant { x = (double[])x.Clone(), y = y.Take(n).ToArray(), w = w };
    }

    public static void polynomialbuild(double[] x, double[] y, out barycentricinterpolant p)
    {
        p = PolynomialFromNodes(x, y);
    }

    public static void polynomialbuildeqdist(double a, double b, double[] y, out barycentricinterpolant p)
    {
        int n = y.Length;
        var x = new double[n];
        for (int i = 0; i < n; i++) x[i] = n == 1 ? a : a + (b - a) * i / (n - 1);
        p = PolynomialFromNodes(x, y);
    }

    public static void polynomialbuildcheb1(double a, double b, double[] y, out barycentricinterpolant p)
    {
        int n = y.Length;
        var x = new double[n];
        for (int i = 0; i < n; i++) x[i] = 0.5 * (a + b) + 0.5 * (b - a) * Math.Cos(Math.PI * (2 * i + 1) / (2 * n));
        p = PolynomialFromNodes(x, y);
    }

    public static void polynomialbuildcheb2(double a, double b, double[] y, out barycentricinterpolant p)
    {
        int n = y.Length;
        var x = new double[n];
        for (int i = 0; i < n; i++) x[i] = n == 1 ? 0.5 * (a + b) : 0.5 * (a + b) + 0.5 * (b - a) * Math.Cos(Math.PI * i / (n - 1));
        p = PolynomialFromNodes(x, y);
    }

    // Power-basis coefficients of p in t = (x - c) / s.
    public static void polynomialbar2pow(barycentricinterpolant p, double c, double s, out double[] a)
    {
        Check(null != p && s != 0, "polynomialbar2pow: bad arguments");
        int n = p.x.Length;
        var v = new double[n, n];
        for (int i = 0; i < n; i++)
        {
            var t = (p.x[i] - c) / s;
            double tp = 1;
            for (int j = 0; j < n; j++) { v[i, j] = tp; tp *= t; }
        }
        a = Solve(v, p.y);
    }

    public static void polynomialpow2bar(double[] a, int n, double c, double s, out barycentricinterpolant p)
    {
        Check(n > 0 && s != 0, "polynomialpow2bar: bad arguments");
        var x = new double[n];
        var y = new double[n];
        for (int i = 0; i < n; i++)
        {
            var t = n == 1 ? 0 : Math.Cos(Math.PI * (2 * i + 1) / (2 * n));
            x[i] = c + s * t;
            double tp = 1, sum = 0;
            for (int j = 0; j < n; j++) { sum += a[j] * tp; tp *= t; }
            y[i] = sum;
        }
        p = PolynomialFromNodes(x, y);
    }

    public static void polynomialfit(double[] x, double[] y, int m, out int info, out barycentricinterpolant p, out polynomialfitreport rep)
    {
        int n = x.Length;
        Check(n > 0 && m > 0, "polynomialfit: bad arguments");
        double lo = x.Min(), hi = x.Max();
        double mid = 0.5 * (lo + hi), half = hi > lo ? 0.5 * (hi - lo) : 1;
        // Least squares in the Chebyshev basis on [lo, hi].
        var a = new double[n, m];
        for (int i = 0; i < n; i++)
        {
            var t = (x[i] - mid) / half;
            double t0 = 1, t1 = t;
            for (int j = 0; j < m; j++)
            {
                a[i, j] = j == 0 ? 1 : j == 1 ? t : 2 * t * t1 - t0;
                if (j >= 2) { t0 = t1; t1 = a[i, j]; }
            }
        }
        var coef = LeastSquares(a, y);
        Func<double, double> eval = xx =>
        {
            var t = (xx - mid) / half;
            double t0 = 1, t1 = t, sum = coef[0];
            if (m > 1) sum += coef[1] * t;
            for (int j = 2; j < m; j++) { var t2 = 2 * t * t1 - t0; sum += coef[j] * t2; t0 = t1; t1 = t2; }
            return sum;
        };
        var nodes = new double[m];
        var vals = new double[m];
        for (int i = 0; i < m; i++)
        {
            nodes[i] = m == 1 ? mid : mid + half * Math.Cos(Math.PI * i / (m - 1));
            vals[i] = eval(nodes[i]);
        }
        p = PolynomialFromNodes(nodes, vals);
        var pp = p;
        rep = new polynomialfitreport();
        Errors(i => barycentriccalc(pp, x[i]), y, out rep.rmserror, out rep.avgerror, out rep.avgrelerror, out rep.maxerror);
        info = 1;
    }

    static double[] FloaterHormannWeights(double[] x, int d)
    {
        int n = x.Length;
        var w = new double[n];
        for (int k = 0; k < n; k++)
        {
            double sum = 0;
            for (int i = Math.Max(0, k - d); i <= Math.Min(k, n - 1 - d); i++)
            {
                double prod = 1;
                for (int j = i; j <= i + d; j++) if (j != k) prod /= Math.Abs(x[k] - x[j]);
                sum += prod;
            }
            w[k] = ((k - d) % 2 == 0 ? 1 : -1) * sum;
        }
        return w;
    }

    public static void barycentricbuildfloaterhormann(double[] x, double[] y, int n, int d, out barycentricinterpolant b)
    {
        Check(n > 0 && x.Length >= n && y.Length >= n, "barycentricbuildfloaterhormann: bad arguments");
        var xs = x.Take(n).ToArray(); var ys = y.Take(n).ToArray();
        SortXY(ref xs, ref ys);
        d = Math.Max(0, Math.Min(d, n - 1));
        b = new barycentricinterpolant { x = xs, y = ys, w = FloaterHormannWeights(xs, d) };
    }

    public static void barycentricfitfloaterhormann(double[] x, double[] y, int n, int m, out int info, out barycentricinterpolant b, out barycentricfitreport rep)
    {
        Check(n > 0 && m > 0, "barycentricfitfloaterhormann: bad arguments");
        var xs = x.Take(n).ToArray(); var ys = y.Take(n).ToArray();
        double lo = xs.Min(), hi = xs.Max();
        var nodes = new double[m];
        for (int i = 0; i < m; i++) nodes[i] = m == 1 ? lo : lo + (hi - lo) * i / (m - 1);
        b = null; rep = null;
        // The node values are fitted by least squares for each degree d; the best rms error wins.
        for (int d = 0; d < Math.Min(m, 10); d++)
        {
            var w = FloaterHormannWeights(nodes, d);
            var a = new double[n, m];
            for (int i = 0; i < n; i++)
            {
                int exact = Array.IndexOf(nodes, xs[i]);
                double den = 0;
                for (int j = 0; j < m && exact < 0; j++) den += w[j] / (xs[i] - nodes[j]);
                for (int j = 0; j < m; j++) a[i, j] = exact >= 0 ? (exact == j ? 1 : 0) : w[j] / (xs[i] - nodes[j]) / den;
            }
            var cand = new barycentricinterpolant { x = (double[])nodes.Clone(), y = LeastSquares(a, ys), w = w };
            var r = new barycentricfitreport { dbest = d };
            Errors(i => barycentriccalc(cand, xs[i]), ys, out r.rmserror, out r.avgerror, out r.avgrelerror, out r.maxerror);
            if (null == rep || r.rmserror < rep.rmserror) { rep = r; b = cand; }
        }
        info = 1;
    }

    //-------------------------------------------------------------------------
    // Piecewise cubic: on [x_i, x_i+1] f = c0 + c1 t + c2 t^2 + c3 t^3, t = x - x_i.
    [Serializable]
    public class spline1dinterpolant
    {
        public double[] x;
        public double[,] c;
        public spline1dinterpolant make_copy()
        {
            return new spline1dinterpolant { x = (double[])x.Clone(), c = (double[,])c.Clone() };
        }
    }

    [Serializable]
    public class spline1dfitreport
    {
        public double taskrcond, rmserror, avgerror, avgrelerror, maxerror;
    }

    static void PrepareSpline(ref double[] x, ref double[] y, int min)
    {
        Check(x.Length == y.Length && x.Length >= min, "spline1d: not enough points");
        SortXY(ref x, ref y);
        for (int i = 1; i < x.Length; i++) Check(x[i] > x[i - 1], "spline1d: points must have distinct x");
    }

    static spline1dinterpolant Hermite(double[] x, double[] y, double[] d)
    {
        int n = x.Length;
        var c = new double[Math.Max(1, n - 1), 4];
        for (int i = 0; i < n - 1; i++)
        {
            var h = x[i + 1] - x[i];
            var s = (y[i + 1] - y[i]) / h;
            c[i, 0] = y[i];
            c[i, 1] = d[i];
            c[i, 2] = (3 * s - 2 * d[i] - d[i + 1]) / h;
            c[i, 3] = (d[i] + d[i + 1] - 2 * s) / (h * h);
        }
        if (n == 1) c[0, 0] = y[0];
        return new spline1dinterpolant { x = (double[])x.Clone(), c = c };
    }

    static double[] Slopes(double[] x, double[] y)
    {
        var s = new double[x.Length - 1];
        for (int i = 0; i < s.Length; i++) s[i] = (y[i + 1] - y[i]) / (x[i + 1] - x[i]);
        return s;
    }

    // Derivatives of the cubic spline with parabolically terminated ends.
    static double[] CubicDerivatives(double[] x, double[] y)
    {
        int n = x.Length;
        var s = Slopes(x, y);
        if (n == 2) return new[] { s[0], s[0] };
        var a = new double[n, n];
        var r = new double[n];
        a[0, 0] = 1; a[0, 1] = 1; r[0] = 2 * s[0];
        a[n - 1, n - 2] = 1; a[n - 1, n - 1] = 1; r[n - 1] = 2 * s[n - 2];
        for (int i = 1; i < n - 1; i++)
        {
            double h0 = x[i] - x[i - 1], h1 = x[i + 1] - x[i];
            a[i, i - 1] = 1 / h0; a[i, i] = 2 * (1 / h0 + 1 / h1); a[i, i + 1] = 1 / h1;
            r[i] = 3 * (s[i - 1] / h0 + s[i] / h1);
        }
        return SolveTridiagonal(a, r);
    }

    static double[] SolveTridiagonal(double[,] a, double[] r)
    {
        int n = r.Length;
        var c = new double[n]; var d = new double[n]; var x = new double[n];
        c[0] = n > 1 ? a[0, 1] / a[0, 0] : 0; d[0] = r[0] / a[0, 0];
        for (int i = 1; i < n; i++)
        {
            var m = a[i, i] - a[i, i - 1] * c[i - 1];
            c[i] = i < n - 1 ? a[i, i + 1] / m : 0;
            d[i] = (r[i] - a[i, i - 1] * d[i - 1]) / m;
        }
        x[n - 1] = d[n - 1];
        for (int i = n - 2; i >= 0; i--) x[i] = d[i] - c[i] * x[i + 1];
        return x;
    }

    public static void spline1dbuildlinear(double[] x, double[] y, out spline1dinterpolant c)
    {
        PrepareSpline(ref x, ref y, 2);
        var s = Slopes(x, y);
        c = Hermite(x, y, Enumerable.Range(0, x.Length).Select(i => 0.0).ToArray());
        for (int i = 0; i < s.Length; i++) { c.c[i, 1] = s[i]; c.c[i, 2] = 0; c.c[i, 3] = 0; }
    }

    public static void spline1dbuildcubic(double[] x, double[] y, out spline1dinterpolant c)
    {
        PrepareSpline(ref x, ref y, 2);
        c = Hermite(x, y, CubicDerivatives(x, y));
    }

    public static void spline1dbuildmonotone(double[] x, double[] y, out spline1dinterpolant c)
    {
        PrepareSpline(ref x, ref y, 2);
        int n = x.Length;
        var s = Slopes(x, y);
        var d = new double[n];
        d[0] = s[0]; d[n - 1] = s[n - 2];
        for (int i = 1; i < n - 1; i++) d[i] = s[i - 1] * s[i] <= 0 ? 0 : 0.5 * (s[i - 1] + s[i]);
        // Fritsch-Carlson limiter keeps every segment monotone.
        for (int i = 0; i < n - 1; i++)
        {
            if (s[i] == 0) { d[i] = d[i + 1] = 0; continue; }
            double al = d[i] / s[i], be = d[i + 1] / s[i], h = al * al + be * be;
            if (al < 0) d[i] = 0;
            if (be < 0) d[i + 1] = 0;
            if (h > 9) { var t = 3 / Math.Sqrt(h); d[i] = t * al * s[i]; d[i + 1] = t * be * s[i]; }
        }
        c = Hermite(x, y, d);
    }

    public static void spline1dbuildcatmullrom(double[] x, double[] y, out spline1dinterpolant c)
    {
        PrepareSpline(ref x, ref y, 2);
        int n = x.Length;
        var s = Slopes(x, y);
        var d = new double[n];
        if (n == 2) d[0] = d[1] = s[0];
        else
        {
            for (int i = 1; i < n - 1; i++) d[i] = (y[i + 1] - y[i - 1]) / (x[i + 1] - x[i - 1]);
            d[0] = 2 * s[0] - d[1];
            d[n - 1] = 2 * s[n - 2] - d[n - 2];
        }
        c = Hermite(x, y, d);
    }

    public static void spline1dbuildakima(double[] x, double[] y, out spline1dinterpolant c)
    {
        PrepareSpline(ref x, ref y, 2);
        int n = x.Length;
        if (n < 5) { c = Hermite(x, y, CubicDerivatives(x, y)); return; }
        var s = Slopes(x, y);
        // Slopes extended by two on each side: m[k + 2] = s[k].
        var m = new double[n + 3];
        for (int k = 0; k < n - 1; k++) m[k + 2] = s[k];
        m[1] = 2 * m[2] - m[3]; m[0] = 2 * m[1] - m[2];
        m[n + 1] = 2 * m[n] - m[n - 1]; m[n + 2] = 2 * m[n + 1] - m[n];
        var d = new double[n];
        for (int i = 0; i < n; i++)
        {
            double w1 = Math.Abs(m[i + 3] - m[i + 2]), w2 = Math.Abs(m[i + 1] - m[i]);
            d[i] = w1 + w2 == 0 ? 0.5 * (m[i + 1] + m[i + 2]) : (w1 * m[i + 1] + w2 * m[i + 2]) / (w1 + w2);
        }
        c = Hermite(x, y, d);
    }

    public static double spline1dcalc(spline1dinterpolant c, double x)
    {
        Check(null != c, "spline1dcalc: spline is not built");
        if (double.IsNaN(x)) return double.NaN;
        int n = c.x.Length;
        if (n == 1) return c.c[0, 0];
        int lo = 0, hi = n - 2;
        while (lo < hi)
        {
            int mid = (lo + hi + 1) / 2;
            if (c.x[mid] <= x) lo = mid; else hi = mid - 1;
        }
        var t = x - c.x[lo];
        return c.c[lo, 0] + t * (c.c[lo, 1] + t * (c.c[lo, 2] + t * c.c[lo, 3]));
    }

    public static void spline1dunpack(spline1dinterpolant c, out int n, out double[,] tbl)
    {
        Check(null != c, "spline1dunpack: spline is not built");
        n = c.x.Length;
        tbl = new double[Math.Max(1, n - 1), 6];
        for (int i = 0; i < n - 1; i++)
        {
            tbl[i, 0] = c.x[i]; tbl[i, 1] = c.x[i + 1];
            for (int j = 0; j < 4; j++) tbl[i, 2 + j] = c.c[i, j];
        }
    }

    // Cubic spline fit: node values on m equidistant nodes fitted by (penalized) least squares.
    static void FitCubicNodes(double[] x, double[] y, int m, double lambda, out spline1dinterpolant s, out spline1dfitreport rep)
    {
        Check(x.Length == y.Length && x.Length > 0 && m >= 2, "spline1dfit: bad arguments");
        int n = x.Length;
        double lo = x.Min(), hi = x.Max();
        if (hi == lo) { hi = lo + 1; lo -= 1; }
        var nodes = new double[m];
        for (int i = 0; i < m; i++) nodes[i] = lo + (hi - lo) * i / (m - 1);
        var basis = new spline1dinterpolant[m];
        for (int j = 0; j < m; j++)
        {
            var e = new double[m]; e[j] = 1;
            basis[j] = Hermite(nodes, e, CubicDerivatives(nodes, e));
        }
        var a = new double[n, m];
        for (int i = 0; i < n; i++) for (int j = 0; j < m; j++) a[i, j] = spline1dcalc(basis[j], x[i]);
        double[,] penalty = null;
        if (lambda > 0)
        {
            // lambda * integral of f''^2 over the range mapped to [0, 1], scaled by the point count.
            penalty = new double[m, m];
            double h = 1.0 / (m - 1), range = hi - lo;
            var sec = new double[m, m]; // second derivative of basis j at node k (in the unit range)
            for (int j = 0; j < m; j++)
                for (int k = 0; k < m; k++)
                {
                    int seg = Math.Min(k, m - 2);
                    var t = k == seg ? 0 : nodes[k] - nodes[seg];
                    sec[j, k] = (2 * basis[j].c[seg, 2] + 6 * basis[j].c[seg, 3] * t) * range * range;
                }
            for (int p = 0; p < m; p++)
                for (int q = 0; q < m; q++)
                {
                    double sum = 0;
                    for (int k = 0; k < m - 1; k++)
                        sum += h / 3 * (sec[p, k] * sec[q, k] + 0.5 * (sec[p, k] * sec[q, k + 1] + sec[p, k + 1] * sec[q, k]) + sec[p, k + 1] * sec[q, k + 1]);
                    penalty[p, q] = lambda * n * sum;
                }
        }
        var v = LeastSquares(a, y, penalty);
        s = Hermite(nodes, v, CubicDerivatives(nodes, v));
        var ss = s;
        rep = new spline1dfitreport();
        Errors(i => spline1dcalc(ss, x[i]), y, out rep.rmserror, out rep.avgerror, out rep.avgrelerror, out rep.maxerror);
    }

    public static void spline1dfitcubic(double[] x, double[] y, int m, out int info, out spline1dinterpolant s, out spline1dfitreport rep)
    {
        Check(m >= 4, "spline1dfitcubic: M<4");
        FitCubicNodes(x, y, m, 0, out s, out rep);
        info = 1;
    }

    public static void spline1dfit(double[] x, double[] y, int m, double lambdans, out spline1dinterpolant s, out spline1dfitreport rep)
    {
        Check(m >= 4 && lambdans >= 0, "spline1dfit: M<4 or LambdaNS<0");
        FitCubicNodes(x, y, m, lambdans, out s, out rep);
    }

    public static void spline1dfithermite(double[] x, double[] y, int m, out int info, out spline1dinterpolant s, out spline1dfitreport rep)
    {
        Check(m >= 4 && m % 2 == 0, "spline1dfithermite: M must be even and at least 4");
        Check(x.Length == y.Length && x.Length > 0, "spline1dfithermite: bad arguments");
        int n = x.Length, k = m / 2;
        double lo = x.Min(), hi = x.Max();
        if (hi == lo) { hi = lo + 1; lo -= 1; }
        var nodes = new double[k];
        for (int i = 0; i < k; i++) nodes[i] = lo + (hi - lo) * i / (k - 1);
        // Unknowns: value and derivative at each node.
        var a = new double[n, m];
        for (int j = 0; j < m; j++)
        {
            var vals = new double[k]; var ders = new double[k];
            if (j < k) vals[j] = 1; else ders[j - k] = 1;
            var b = Hermite(nodes, vals, ders);
            for (int i = 0; i < n; i++) a[i, j] = spline1dcalc(b, x[i]);
        }
        var v = LeastSquares(a, y);
        s = Hermite(nodes, v.Take(k).ToArray(), v.Skip(k).ToArray());
        var ss = s;
        rep = new spline1dfitreport();
        Errors(i => spline1dcalc(ss, x[i]), y, out rep.rmserror, out rep.avgerror, out rep.avgrelerror, out rep.maxerror);
        info = 1;
    }

    //-------------------------------------------------------------------------
    // Text form of the IDW and RBF models (invariant culture, round-trip numbers).
    static string Join(IEnumerable<double> v)
    {
        return string.Join(" ", v.Select(d => d.ToString("R", CultureInfo.InvariantCulture)));
    }

    static double[] Split(string s)
    {
        return s.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(t => double.Parse(t, CultureInfo.InvariantCulture)).ToArray();
    }

    static double[,] ToMatrix(double[] flat, int cols)
    {
        int rows = cols == 0 ? 0 : flat.Length / cols;
        var m = new double[rows, cols];
        for (int i = 0; i < rows; i++) for (int j = 0; j < cols; j++) m[i, j] = flat[i * cols + j];
        return m;
    }

    static IEnumerable<double> Flat(double[,] m)
    {
        foreach (var v in m) yield return v;
    }

    //-------------------------------------------------------------------------
    // IDW: modified Shepard (Franke-Little) weights inside the search radius, plain inverse squared
    // distance when no point lies inside it. The model passes through every point.
    public class idwbuilder
    {
        public int nx, ny;
        public double[,] xy;
        public double srad = 5;
        public int nlayers = 16;
    }

    public class idwreport
    {
        public double rmserror, avgerror, maxerror, r2;
    }

    public class idwmodel
    {
        public int nx, ny, nlayers;
        public double srad;
        public double[,] xy;
        public idwmodel make_copy()
        {
            return new idwmodel { nx = nx, ny = ny, nlayers = nlayers, srad = srad, xy = (double[,])xy.Clone() };
        }
    }

    public class idwcalcbuffer
    {
        internal double[] w;
    }

    public static void idwbuildercreate(int nx, int ny, out idwbuilder state)
    {
        Check(nx >= 1 && ny >= 1, "idwbuildercreate: NX<1 or NY<1");
        state = new idwbuilder { nx = nx, ny = ny };
    }

    public static void idwbuildersetpoints(idwbuilder state, double[,] xy)
    {
        Check(xy.GetLength(1) >= state.nx + state.ny, "idwbuildersetpoints: XY has too few columns");
        state.xy = (double[,])xy.Clone();
    }

    public static void idwbuildersetalgomstab(idwbuilder state, double srad)
    {
        Check(srad > 0, "idwbuildersetalgomstab: SRad<=0");
        state.srad = srad;
    }

    public static void idwbuildersetnlayers(idwbuilder state, int nlayers)
    {
        Check(nlayers >= 1, "idwbuildersetnlayers: NLayers<1");
        state.nlayers = nlayers;
    }

    public static void idwfit(idwbuilder state, out idwmodel model, out idwreport rep)
    {
        Check(null != state.xy && state.xy.GetLength(0) > 0, "idwfit: no points");
        model = new idwmodel { nx = state.nx, ny = state.ny, nlayers = state.nlayers, srad = state.srad, xy = (double[,])state.xy.Clone() };
        rep = new idwreport();
    }

    public static void idwcreatecalcbuffer(idwmodel s, out idwcalcbuffer buf)
    {
        Check(null != s, "idwcreatecalcbuffer: model is not built");
        buf = new idwcalcbuffer { w = new double[s.xy.GetLength(0)] };
    }

    public static void idwtscalcbuf(idwmodel s, idwcalcbuffer buf, double[] x, ref double[] y)
    {
        Check(null != s && x.Length >= s.nx, "idwtscalcbuf: bad arguments");
        int n = s.xy.GetLength(0);
        if (null == y || y.Length < s.ny) y = new double[s.ny];
        if (null == buf.w || buf.w.Length != n) buf.w = new double[n];
        double sumIn = 0, sumAll = 0;
        var inside = new double[n];
        for (int i = 0; i < n; i++)
        {
            double r2 = 0;
            for (int j = 0; j < s.nx; j++) { var d = x[j] - s.xy[i, j]; r2 += d * d; }
            if (r2 == 0)
            {
                for (int k = 0; k < s.ny; k++) y[k] = s.xy[i, s.nx + k];
                return;
            }
            var r = Math.Sqrt(r2);
            buf.w[i] = 1 / r2;
            sumAll += buf.w[i];
            if (r < s.srad) { var q = (s.srad - r) / (s.srad * r); inside[i] = q * q; sumIn += inside[i]; }
        }
        var w = sumIn > 0 ? inside : buf.w;
        var sum = sumIn > 0 ? sumIn : sumAll;
        for (int k = 0; k < s.ny; k++)
        {
            double acc = 0;
            for (int i = 0; i < n; i++) acc += w[i] * s.xy[i, s.nx + k];
            y[k] = acc / sum;
        }
    }

    public static void idwserialize(idwmodel obj, out string s_out)
    {
        s_out = string.Join("|", new[] { "IDW", obj.nx.ToString(CultureInfo.InvariantCulture), obj.ny.ToString(CultureInfo.InvariantCulture),
            obj.nlayers.ToString(CultureInfo.InvariantCulture), obj.srad.ToString("R", CultureInfo.InvariantCulture), Join(Flat(obj.xy)) });
    }

    public static void idwunserialize(string s_in, out idwmodel obj)
    {
        var p = s_in.Split('|');
        Check(p.Length == 6 && p[0] == "IDW", "idwunserialize: not an IDW model");
        int nx = int.Parse(p[1], CultureInfo.InvariantCulture), ny = int.Parse(p[2], CultureInfo.InvariantCulture);
        obj = new idwmodel { nx = nx, ny = ny, nlayers = int.Parse(p[3], CultureInfo.InvariantCulture),
            srad = double.Parse(p[4], CultureInfo.InvariantCulture), xy = ToMatrix(Split(p[5]), nx + ny) };
    }

    //-------------------------------------------------------------------------
    // RBF: a polynomial term (linear by default, constant or none) plus radial terms. Hierarchical:
    // Gaussian layers of radius rbase/2^k fitted to the residuals one after another (lambdans smooths);
    // thin plate spline r^2 ln r, biharmonic r and multiquadric sqrt(r^2 + a^2) are solved as one
    // interpolating system. Distances are measured in x / s when scales are given.
    public class rbfmodel
    {
        public int nx, ny;
        public double[,] xy;
        public double[] s;
        public int algo = 1;       // 0 hierarchical, 1 thin plate, 2 biharmonic, 3 multiquadric
        public int polyterm = 1;   // 1 linear, 2 constant, 3 none
        public double rbase = 1, lambdans = 0, mqalpha = 1;
        public int nlayers = 1;
        public double[,] poly;     // [ny, nx + 1]
        public double[][,] coeffs; // one [n, ny] block a layer (one for the non-hierarchical kinds)

        public rbfmodel make_copy()
        {
            return new rbfmodel
            {
                nx = nx, ny = ny, xy = null == xy ? null : (double[,])xy.Clone(), s = null == s ? null : (double[])s.Clone(),
                algo = algo, polyterm = polyterm, rbase = rbase, lambdans = lambdans, mqalpha = mqalpha, nlayers = nlayers,
                poly = null == poly ? null : (double[,])poly.Clone(),
                coeffs = null == coeffs ? null : coeffs.Select(c => (double[,])c.Clone()).ToArray()
            };
        }
    }

    public class rbfreport
    {
        public double rmserror, maxerror;
        public int arows, acols, annz, iterationscount, nmv, terminationtype;
    }

    public class rbfcalcbuffer
    {
        internal double[] xs;
    }

    public static void rbfcreate(int nx, int ny, out rbfmodel s)
    {
        Check(nx >= 1 && ny >= 1, "rbfcreate: NX<1 or NY<1");
        s = new rbfmodel { nx = nx, ny = ny };
    }

    public static void rbfsetpoints(rbfmodel s, double[,] xy)
    {
        Check(xy.GetLength(1) >= s.nx + s.ny, "rbfsetpoints: XY has too few columns");
        s.xy = (double[,])xy.Clone();
        s.s = null;
    }

    public static void rbfsetpointsandscales(rbfmodel r, double[,] xy, double[] s)
    {
        Check(s.Length >= r.nx && s.Take(r.nx).All(v => v > 0), "rbfsetpointsandscales: scales must be positive");
        rbfsetpoints(r, xy);
        r.s = s.Take(r.nx).ToArray();
    }

    public static void rbfsetalgohierarchical(rbfmodel s, double rbase, int nlayers, double lambdans)
    {
        Check(rbase > 0 && nlayers >= 0 && lambdans >= 0, "rbfsetalgohierarchical: bad arguments");
        s.algo = 0; s.rbase = rbase; s.nlayers = nlayers; s.lambdans = lambdans;
    }

    public static void rbfsetalgothinplatespline(rbfmodel s) { s.algo = 1; }
    public static void rbfsetalgobiharmonic(rbfmodel s) { s.algo = 2; }
    public static void rbfsetalgomultiquadricauto(rbfmodel s) { s.algo = 3; }
    public static void rbfsetconstterm(rbfmodel s) { s.polyterm = 2; }
    public static void rbfsetzeroterm(rbfmodel s) { s.polyterm = 3; }

    static double RbfDist2(rbfmodel m, double[] x, int i)
    {
        double r2 = 0;
        for (int j = 0; j < m.nx; j++)
        {
            var d = (x[j] - m.xy[i, j]) / (null == m.s ? 1 : m.s[j]);
            r2 += d * d;
        }
        return r2;
    }

    static double RbfKernel(rbfmodel m, double r2, int layer)
    {
        switch (m.algo)
        {
            case 0: { var rr = m.rbase / Math.Pow(2, layer); return Math.Exp(-r2 / (rr * rr)); }
            case 1: return r2 == 0 ? 0 : 0.5 * r2 * Math.Log(r2);
            case 2: return Math.Sqrt(r2);
            default: return Math.Sqrt(r2 + m.mqalpha * m.mqalpha);
        }
    }

    static int PolyCount(rbfmodel m)
    {
        return m.polyterm == 1 ? m.nx + 1 : m.polyterm == 2 ? 1 : 0;
    }

    static double PolyBasis(rbfmodel m, double[] x, int k)
    {
        return k == 0 ? 1 : x[k - 1];
    }

    static double[] Row(double[,] xy, int i, int nx)
    {
        var r = new double[nx];
        for (int j = 0; j < nx; j++) r[j] = xy[i, j];
        return r;
    }

    public static void rbfbuildmodel(rbfmodel s, out rbfreport rep)
    {
        rep = new rbfreport();
        Check(null != s.xy, "rbfbuildmodel: no points");
        int n = s.xy.GetLength(0), np = PolyCount(s);
        rep.arows = n; rep.acols = n + np;
        var pts = Enumerable.Range(0, n).Select(i => Row(s.xy, i, s.nx)).ToArray();
        s.poly = new double[s.ny, s.nx + 1];
        if (0 == n) { s.coeffs = new double[0][,]; rep.terminationtype = 1; return; }
        if (s.algo == 3)
        {
            // Multiquadric parameter: the mean distance to the nearest other point.
            double sum = 0;
            for (int i = 0; i < n; i++)
            {
                double best = double.MaxValue;
                for (int j = 0; j < n; j++) if (j != i) best = Math.Min(best, RbfDist2(s, pts[j], i));
                sum += best == double.MaxValue ? 1 : Math.Sqrt(best);
            }
            s.mqalpha = sum / n > 0 ? sum / n : 1;
        }
        var resid = new double[s.ny][];
        for (int k = 0; k < s.ny; k++) resid[k] = Enumerable.Range(0, n).Select(i => s.xy[i, s.nx + k]).ToArray();

        if (s.algo == 0)
        {
            // Polynomial term by least squares first, then Gaussian layers on what is left.
            if (np > 0)
            {
                var p = new double[n, np];
                for (int i = 0; i < n; i++) for (int q = 0; q < np; q++) p[i, q] = PolyBasis(s, pts[i], q);
                for (int k = 0; k < s.ny; k++)
                {
                    var c = LeastSquares(p, resid[k]);
                    for (int q = 0; q < np; q++) s.poly[k, q] = c[q];
                    for (int i = 0; i < n; i++) for (int q = 0; q < np; q++) resid[k][i] -= c[q] * p[i, q];
                }
            }
            s.coeffs = new double[s.nlayers][,];
            for (int layer = 0; layer < s.nlayers; layer++)
            {
                var a = new double[n, n];
                for (int i = 0; i < n; i++)
                    for (int j = 0; j < n; j++) a[i, j] = RbfKernel(s, RbfDist2(s, pts[j], i), layer) + (i == j ? s.lambdans + 1e-10 : 0);
                s.coeffs[layer] = new double[n, s.ny];
                for (int k = 0; k < s.ny; k++)
                {
                    var c = Solve(a, resid[k]);
                    for (int i = 0; i < n; i++) s.coeffs[layer][i, k] = c[i];
                    for (int i = 0; i < n; i++)
                    {
                        double f = 0;
                        for (int j = 0; j < n; j++) f += c[j] * RbfKernel(s, RbfDist2(s, pts[i], j), layer);
                        resid[k][i] -= f;
                    }
                }
            }
        }
        else
        {
            // [Phi P; P' 0] [c; a] = [y; 0]
            int size = n + np;
            var a = new double[size, size];
            for (int i = 0; i < n; i++)
            {
                for (int j = 0; j < n; j++) a[i, j] = RbfKernel(s, RbfDist2(s, pts[j], i), 0);
                for (int q = 0; q < np; q++) a[i, n + q] = a[n + q, i] = PolyBasis(s, pts[i], q);
            }
            s.coeffs = new[] { new double[n, s.ny] };
            for (int k = 0; k < s.ny; k++)
            {
                var r = new double[size];
                Array.Copy(resid[k], r, n);
                var c = Solve(a, r);
                for (int i = 0; i < n; i++) s.coeffs[0][i, k] = c[i];
                for (int q = 0; q < np; q++) s.poly[k, q] = c[n + q];
            }
        }
        double rms = 0, max = 0, y0 = 0;
        var yv = new double[s.ny];
        for (int i = 0; i < n; i++)
        {
            RbfCalc(s, pts[i], yv);
            for (int k = 0; k < s.ny; k++) { var e = Math.Abs(yv[k] - s.xy[i, s.nx + k]); rms += e * e; max = Math.Max(max, e); y0 += Math.Abs(s.xy[i, s.nx + k]); }
        }
        rep.rmserror = Math.Sqrt(rms / (n * s.ny));
        rep.maxerror = max;
        rep.terminationtype = double.IsNaN(rms) || double.IsInfinity(rms) ? -5 : 1;
    }

    static void RbfCalc(rbfmodel s, double[] x, double[] y)
    {
        int n = s.xy.GetLength(0), np = PolyCount(s);
        for (int k = 0; k < s.ny; k++)
        {
            double f = 0;
            for (int q = 0; q < np; q++) f += s.poly[k, q] * PolyBasis(s, x, q);
            y[k] = f;
        }
        for (int layer = 0; layer < s.coeffs.Length; layer++)
            for (int i = 0; i < n; i++)
            {
                var phi = RbfKernel(s, RbfDist2(s, x, i), layer);
                for (int k = 0; k < s.ny; k++) y[k] += s.coeffs[layer][i, k] * phi;
            }
    }

    public static void rbfcreatecalcbuffer(rbfmodel s, out rbfcalcbuffer buf)
    {
        Check(null != s, "rbfcreatecalcbuffer: model is not built");
        buf = new rbfcalcbuffer { xs = new double[s.nx] };
    }

    public static void rbftscalcbuf(rbfmodel s, rbfcalcbuffer buf, double[] x, ref double[] y)
    {
        Check(null != s && null != s.coeffs, "rbftscalcbuf: model is not built");
        Check(x.Length >= s.nx, "rbftscalcbuf: Length(X)<NX");
        if (null == y || y.Length != s.ny) y = new double[s.ny];
        Array.Copy(x, buf.xs, s.nx);
        RbfCalc(s, buf.xs, y);
    }

    public static void rbfserialize(rbfmodel obj, out string s_out)
    {
        Check(null != obj.coeffs, "rbfserialize: model is not built");
        var inv = CultureInfo.InvariantCulture;
        var parts = new List<string> { "RBF", obj.nx.ToString(inv), obj.ny.ToString(inv), obj.algo.ToString(inv), obj.polyterm.ToString(inv),
            obj.nlayers.ToString(inv), Join(new[] { obj.rbase, obj.lambdans, obj.mqalpha }), null == obj.s ? "" : Join(obj.s),
            Join(Flat(obj.xy)), Join(Flat(obj.poly)), obj.coeffs.Length.ToString(inv) };
        parts.AddRange(obj.coeffs.Select(c => Join(Flat(c))));
        s_out = string.Join("|", parts);
    }

    public static void rbfunserialize(string s_in, out rbfmodel obj)
    {
        var p = s_in.Split('|');
        Check(p.Length >= 11 && p[0] == "RBF", "rbfunserialize: not an RBF model");
        var inv = CultureInfo.InvariantCulture;
        int nx = int.Parse(p[1], inv), ny = int.Parse(p[2], inv);
        var par = Split(p[6]);
        obj = new rbfmodel
        {
            nx = nx, ny = ny, algo = int.Parse(p[3], inv), polyterm = int.Parse(p[4], inv), nlayers = int.Parse(p[5], inv),
            rbase = par[0], lambdans = par[1], mqalpha = par[2], s = p[7].Length == 0 ? null : Split(p[7]),
            xy = ToMatrix(Split(p[8]), nx + ny), poly = ToMatrix(Split(p[9]), nx + 1)
        };
        int layers = int.Parse(p[10], inv);
        obj.coeffs = new double[layers][,];
        for (int i = 0; i < layers; i++) obj.coeffs[i] = ToMatrix(Split(p[11 + i]), ny);
    }

    //-------------------------------------------------------------------------
    // Least squares: linear (y ~ F c) and nonlinear (Levenberg-Marquardt, numerical derivatives).
    public delegate void ndimensional_pfunc(double[] c, double[] x, ref double func, object obj);
    public delegate void ndimensional_rep(double[] arg, double func, object obj);

    public class lsfitreport
    {
        public double taskrcond, rmserror, avgerror, avgrelerror, maxerror, wrmserror, r2;
        public int iterationscount, terminationtype;
    }

    public class lsfitstate
    {
        public double[,] px;
        public double[] py;
        public double diffstep;
        public double[] c, g, x;
        public double f;
        public int iterations;
    }

    public static void lsfitlinear(double[] y, double[,] fmatrix, out int info, out double[] c, out lsfitreport rep)
    {
        int n = y.Length, m = fmatrix.GetLength(1);
        Check(n >= 1 && m >= 1 && fmatrix.GetLength(0) >= n, "lsfitlinear: bad arguments");
        var cc = LeastSquares(fmatrix, y);
        c = cc;
        rep = new lsfitreport { terminationtype = 1 };
        Errors(i => { double f = 0; for (int j = 0; j < m; j++) f += fmatrix[i, j] * cc[j]; return f; }, y,
            out rep.rmserror, out rep.avgerror, out rep.avgrelerror, out rep.maxerror);
        info = 1;
    }

    public static void lsfitcreatef(double[,] x, double[] y, double[] c, double diffstep, out lsfitstate state)
    {
        Check(x.GetLength(0) == y.Length && c.Length > 0 && diffstep > 0, "lsfitcreatef: bad arguments");
        state = new lsfitstate { px = (double[,])x.Clone(), py = (double[])y.Clone(), c = (double[])c.Clone(), diffstep = diffstep, g = new double[c.Length], x = new double[x.GetLength(1)] };
    }

    public static void lsfitfit(lsfitstate state, ndimensional_pfunc func, ndimensional_rep rep, object obj)
    {
        int n = state.py.Length, k = state.c.Length, nx = state.px.GetLength(1);
        var pts = Enumerable.Range(0, n).Select(i => Row(state.px, i, nx)).ToArray();
        Func<double[], double[]> resid = cc =>
        {
            var r = new double[n];
            for (int i = 0; i < n; i++) { double f = 0; func(cc, pts[i], ref f, obj); r[i] = f - state.py[i]; }
            return r;
        };
        Func<double[], double> sq = r => r.Sum(v => v * v);
        var c = (double[])state.c.Clone();
        var res = resid(c);
        double lambda = 1e-3;
        for (int it = 0; it < 100; it++)
        {
            state.iterations = it + 1;
            var jac = new double[n, k];
            for (int q = 0; q < k; q++)
            {
                var h = state.diffstep * Math.Max(1, Math.Abs(c[q]));
                var cp = (double[])c.Clone(); cp[q] += h;
                var rp = resid(cp);
                for (int i = 0; i < n; i++) jac[i, q] = (rp[i] - res[i]) / h;
            }
            var jtj = new double[k, k]; var jtr = new double[k];
            for (int i = 0; i < n; i++)
                for (int p = 0; p < k; p++)
                {
                    jtr[p] -= jac[i, p] * res[i];
                    for (int q = 0; q < k; q++) jtj[p, q] += jac[i, p] * jac[i, q];
                }
            for (int p = 0; p < k; p++) state.g[p] = -2 * jtr[p];
            bool improved = false;
            for (int tries = 0; tries < 20 && !improved; tries++)
            {
                var a = (double[,])jtj.Clone();
                for (int p = 0; p < k; p++) a[p, p] += lambda * (jtj[p, p] + 1e-12);
                var step = Solve(a, jtr);
                var cn = c.Select((v, p) => v + step[p]).ToArray();
                var rn = resid(cn);
                if (sq(rn) < sq(res)) { c = cn; res = rn; lambda *= 0.3; improved = true; if (null != rep) rep(c, sq(res), obj); }
                else lambda *= 10;
            }
            if (!improved) break;
        }
        state.c = c;
        state.f = sq(res);
    }
}
