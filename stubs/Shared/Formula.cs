// Part of the host stand-ins in stubs/ (UM solver, FLOW-3D solver, Creo, T-FLEX, Excel): the small
// arithmetic evaluator with which a stand-in model recomputes its outputs from the formulas that its
// own file gives. Numbers, names (letters, digits, '_', '.', '$', '!'), + - * / ^, parentheses and
// the functions sqrt, sin, cos, tan, exp, ln, abs, min, max, sum. Linked into each stand-in project.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace StandIn
{
    public class Formula
    {
        readonly string _s;
        int _p;
        readonly Func<string, double> _name;

        Formula(string s, Func<string, double> name) { _s = s; _name = name; }

        /// <summary>Evaluates the text; a name is resolved by the callback, which throws if unknown.</summary>
        public static double Eval(string text, Func<string, double> name)
        {
            var f = new Formula(text, name);
            double v = f.Sum();
            f.Skip();
            if (f._p < f._s.Length) throw new FormatException("Unexpected '" + f._s.Substring(f._p) + "' in " + text);
            return v;
        }

        void Skip() { while (_p < _s.Length && char.IsWhiteSpace(_s[_p])) _p++; }
        bool Eat(char c) { Skip(); if (_p < _s.Length && _s[_p] == c) { _p++; return true; } return false; }

        double Sum()
        {
            double v = Product();
            for (;;)
            {
                if (Eat('+')) v += Product();
                else if (Eat('-')) v -= Product();
                else return v;
            }
        }

        double Product()
        {
            double v = Power();
            for (;;)
            {
                if (Eat('*')) v *= Power();
                else if (Eat('/')) v /= Power();
                else return v;
            }
        }

        double Power()
        {
            double v = Unary();
            return Eat('^') ? Math.Pow(v, Power()) : v;
        }

        double Unary()
        {
            if (Eat('-')) return -Unary();
            if (Eat('+')) return Unary();
            return Atom();
        }

        static bool IsNameChar(char c) { return char.IsLetterOrDigit(c) || c == '_' || c == '.' || c == '$' || c == '!'; }

        double Atom()
        {
            Skip();
            if (Eat('(')) { double v = Sum(); if (!Eat(')')) throw new FormatException("')' expected in " + _s); return v; }
            int start = _p;
            if (_p < _s.Length && (char.IsDigit(_s[_p]) || _s[_p] == '.'))
            {
                while (_p < _s.Length && (char.IsDigit(_s[_p]) || _s[_p] == '.')) _p++;
                if (_p < _s.Length && (_s[_p] == 'e' || _s[_p] == 'E'))
                {
                    _p++;
                    if (_p < _s.Length && (_s[_p] == '+' || _s[_p] == '-')) _p++;
                    while (_p < _s.Length && char.IsDigit(_s[_p])) _p++;
                }
                return double.Parse(_s.Substring(start, _p - start), CultureInfo.InvariantCulture);
            }
            while (_p < _s.Length && IsNameChar(_s[_p])) _p++;
            if (start == _p) throw new FormatException("Value expected in " + _s);
            string id = _s.Substring(start, _p - start);
            if (Eat('('))
            {
                var args = new List<double>();
                if (!Eat(')'))
                {
                    do args.Add(Sum()); while (Eat(','));
                    if (!Eat(')')) throw new FormatException("')' expected in " + _s);
                }
                return Call(id.ToLowerInvariant(), args);
            }
            return _name(id);
        }

        static double Call(string fn, List<double> a)
        {
            switch (fn)
            {
                case "sqrt": return Math.Sqrt(a[0]);
                case "sin": return Math.Sin(a[0]);
                case "cos": return Math.Cos(a[0]);
                case "tan": return Math.Tan(a[0]);
                case "exp": return Math.Exp(a[0]);
                case "ln": return Math.Log(a[0]);
                case "abs": return Math.Abs(a[0]);
                case "min": { double m = a[0]; foreach (double x in a) m = Math.Min(m, x); return m; }
                case "max": { double m = a[0]; foreach (double x in a) m = Math.Max(m, x); return m; }
                case "sum": { double m = 0; foreach (double x in a) m += x; return m; }
            }
            throw new FormatException("Unknown function " + fn);
        }
    }
}
