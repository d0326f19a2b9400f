/*
 * Parses an arithmetic and logical expression string into a tree of nodes, then walks that tree to
 * compute a double. Compile runs a recursive-descent parser: GetToken keeps one token of lookahead
 * in curToken and typToken, and the Expr functions call one another from lowest to highest
 * precedence, building nodes through CreateNode. A parse error goes to SendError, which records a
 * message and position, drops the tree and throws. Evaluate then walks the tree held in root with
 * CalcTree. Calculate chains both steps and turns any exception into NaN.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace CalraTo
{
    /// <summary>
    /// Parser state (expr, pos, curToken, typToken, root) lives in fields and is shared by every
    /// call, so the public entry points lock on the instance while they run.
    /// </summary>
    public class Calculator
    {
        /// <summary>
        /// Root of the tree from the last successful Compile; it is null after a parse error, and
        /// Evaluate needs it set.
        /// </summary>
        private TParserNode root = null;
        /// <summary>
        /// Compile resets it to empty. SendError sets it for parse errors, and the power check in
        /// CalcTree sets it when it rejects a base and exponent.
        /// </summary>
        public string LastError = "";
        /// <summary>
        /// Start index of the token that caused the error; at end of input it equals the expression
        /// length. A power error leaves it at -1.
        /// </summary>
        public int LastErrorPos = -1;
        /// <summary>
        /// Each of these characters is a one-character token, and GetToken has a case for every one
        /// of them.
        /// </summary>
        public const string Delimiters = "+-*/%^()[];,";
        /// <summary>
        /// Collects every node created during one Compile. It is emptied at the start and end of
        /// Compile and on error, so the finished tree survives only through root.
        /// </summary>
        private List<TParserNode> history = new List<TParserNode>();
        private string expr; //expression, вычисляемое выражение
        private string curToken;
        private TypToken typToken;
        private int pos; //position, позиция в выражении
        /// <summary>
        /// Read by x(n) in an expression as x[n]; it stays null until SetX is called.
        /// </summary>
        private double[] x; //переменные (первая переменная - x)
        /// <summary>
        /// Holds the last value from Evaluate; NaN until then.
        /// </summary>
        private double result;
        public Calculator()
        {
            result = double.NaN;
            x = null;
            root = null;
        }
        /// <summary>
        /// Catches every exception, not only parse errors. For example, x(0) with no x array set,
        /// or 5 % 0, gives NaN with LastError still empty.
        /// </summary>
        public double Calculate(string expr)
        {
            // Compile locks the same object again; C# locks are reentrant, so this does not
            // deadlock.
            lock (this)
            {
                try
                {
                    return Compile(expr) ? Evaluate() : double.NaN;
                }
                catch
                {
                    return double.NaN;
                }
            }
        }
        /// <summary>
        /// Returns true on success and otherwise throws, either from SendError or from GetToken
        /// (for example a null expr when its length is read).
        /// </summary>
        public bool Compile(string expr)
        {
            lock (this)
            {
                LastError = "";
                LastErrorPos = -1;
                pos = 0;
                this.expr = expr;
                curToken = "";
                if (root != null) //Удаление старого дерева
                    root = null;
                history.Clear();
                // Primes the lookahead. Every Expr function expects typToken to hold its first
                // token and leaves the first token it did not consume.
                GetToken();
                // Rejects empty or whitespace-only input with "Unexpected end of expression".
                if (typToken == TypToken.PARSER_END)
                    SendError(2);
                root = Expr();
                // Catches leftover input such as "1 2". "1e3" also fails here, because it lexes as
                // 1, e, 3.
                if (typToken != TypToken.PARSER_END)
                    SendError(3);
                history.Clear();
                return true;
            }
        }
        private void SetX(double[] x)
        {
            this.x = x;
        }
        /// <summary>
        /// For a leaf, _value is the number itself; for an operator or function node it is a
        /// TypNode code cast to double.
        /// </summary>
        private TParserNode CreateNode(double _value, TParserNode _left = null, TParserNode _right = null)
        {
            TParserNode node = new TParserNode(_value, _left, _right);
            history.Add(node);
            return node;
        }

        /// <summary>
        /// Pairs an error message with its position in the expression.
        /// </summary>
        private class TError
        {
            public string error;
            public int pos;
            public TError() { }
            public TError(string _error, int _pos)
            {
                error = _error; pos = _pos;
            }

        }
        //Получение кода ошибки и вывод сообщения
        private void SendError(int errNum)
        {
            // Slots 0, 1 and 6 are filled below with the offending token, so errNum must lie
            // between 0 and 6.
            string[] Messages = { "", "", "Unexpected end of expression", "End of expression expected", "'(' or '[' expected", "')' or ']' expected", "" };
            // Read before the "EOL" substitution so the position is not shifted. Example: for
            // "2+", the parser reaches the end with pos 2 and len_ 0, so LastErrorPos is 2 and the
            // message is "Unexpected 'EOL'".
            int len_ = curToken.Length;
            if (len_ == 0)
                curToken = "EOL";
            switch (errNum)
            {
                case 0: Messages[0] = string.Format("Unknown keyword: '{0}'", curToken); break;
                case 1: Messages[1] = string.Format("Unknown symbol: '{0}'", curToken); break;
                case 6: Messages[6] = string.Format("Unexpected '{0}'", curToken); break;
            }
            LastError = Messages[errNum];
            LastErrorPos = pos - len_;
            history.Clear();
            root = null;
            // Unwinds the whole recursive descent in one step; Calculate's catch turns it into
            // NaN.
            throw new Exception(LastError);
        }
        /// <summary>
        /// Each character test below first checks bounds, so looking past the end returns false,
        /// and that stops the greedy loops in GetToken.
        /// </summary>
        public static bool IsValidPos(string expr, int pos) { return pos >= 0 && pos < expr.Length; }
        public static bool IsDelim(string expr, int pos) { return IsValidPos(expr, pos) && Delimiters.IndexOf(expr[pos]) >= 0; }
        public static bool IsLetter(string expr, int pos) { return IsValidPos(expr, pos) && ((expr[pos] >= 'a' && expr[pos] <= 'z') || (expr[pos] >= 'A' && expr[pos] <= 'Z')); }
        public static bool IsDigit(string expr, int pos) { return IsValidPos(expr, pos) && (expr[pos] >= '0' && expr[pos] <= '9'); }
        public static bool IsPoint(string expr, int pos) { return IsValidPos(expr, pos) && expr[pos] == '.'; }
        /// <summary>
        /// '&amp;' and '|' are included so runs like &amp;&amp; and || form one token.
        /// </summary>
        public static bool IsSign(string expr, int pos) { return IsValidPos(expr, pos) && (expr[pos] == '>' || expr[pos] == '<' || expr[pos] == '=' || expr[pos] == '!' || expr[pos] == '&' || expr[pos] == '|'); }

        private bool IsDelim() { return IsDelim(expr, pos); }
        private bool IsLetter() { return IsLetter(expr, pos); }
        private bool IsDigit() { return IsDigit(expr, pos); }
        private bool IsPoint() { return IsPoint(expr, pos); }
        private bool IsSign() { return IsSign(expr, pos); }

        /// <summary>
        /// Returns true when the strings differ, ignoring case, so callers test with !strcmp;
        /// "SIN", "Sin" and "sin" all match.
        /// </summary>
        private bool strcmp(string str1, string str2) { return string.Compare(str1, str2, true) != 0; }
        /// <summary>
        /// Advances pos past one token and sets curToken and typToken. It returns true or throws
        /// through SendError, and callers ignore the result.
        /// </summary>
        private bool GetToken()
        {
            //Пропуск ' ' и таких, как '\n'
            curToken = "";
            while (pos < expr.Length && (expr[pos] == ' ' || expr[pos] == '\r' || expr[pos] == '\n' || expr[pos] == '\t')) pos++;
            // At end of input curToken is empty, which SendError reports as "EOL".
            if (expr.Length <= pos)
            {
                curToken = "";
                typToken = TypToken.PARSER_END;
                return true;
            }
            if (IsDelim())
            {
                curToken = expr[pos++].ToString();
                switch (curToken[0])
                {
                    case '+': typToken = TypToken.PARSER_PLUS; return true;
                    case '-': typToken = TypToken.PARSER_MINUS; return true;
                    case '*': typToken = TypToken.PARSER_MULTIPLY; return true;
                    case '/': typToken = TypToken.PARSER_DIVIDE; return true;
                    case '%': typToken = TypToken.PARSER_PERCENT; return true;
                    case '^': typToken = TypToken.PARSER_POWER; return true;
                    case '(':
                    case '[': typToken = TypToken.PARSER_L_BRACKET; return true;
                    case ')':
                    case ']': typToken = TypToken.PARSER_R_BRACKET; return true;
                    case ',':
                    case ';': typToken = TypToken.PARSER_COMMA; return true;
                }
            }
            else
            if (IsSign())
            {
                // Takes the whole run of sign characters as one token. "1>!0" lexes ">!" and fails
                // as an unknown keyword, while "1>-1" works because '-' is not a sign character.
                while (IsSign())
                    curToken += expr[pos++].ToString();
                if (curToken == "=") { typToken = TypToken.PARSER_EQUAL; return true; }
                if (curToken == "==") { typToken = TypToken.PARSER_EQUAL; return true; }
                if (curToken == "!=") { typToken = TypToken.PARSER_NOT_EQUAL; return true; }
                if (curToken == "<>") { typToken = TypToken.PARSER_NOT_EQUAL; return true; }
                if (curToken == ">") { typToken = TypToken.PARSER_MORE; return true; }
                if (curToken == "<") { typToken = TypToken.PARSER_LESS; return true; }
                if (curToken == ">=") { typToken = TypToken.PARSER_MORE_OR_EQUAL; return true; }
                if (curToken == "<=") { typToken = TypToken.PARSER_LESS_OR_EQUAL; return true; }
                if (curToken == "<=") { typToken = TypToken.PARSER_LESS_OR_EQUAL; return true; }
                if (curToken == "&&") { typToken = TypToken.PARSER_AND; return true; }
                if (curToken == "||") { typToken = TypToken.PARSER_OR; return true; }
                if (curToken == "!") { typToken = TypToken.PARSER_NOT; return true; }
                SendError(0);
            }
            else
            if (IsLetter())
            {
                // Names are letters only, so "x1" lexes as x and then the number 1. Matching is
                // case-insensitive.
                while (IsLetter())
                    curToken += expr[pos++].ToString();
                if (!strcmp(curToken, "x")) { typToken = TypToken.PARSER_X; return true; }
                if (!strcmp(curToken, "pi")) { typToken = TypToken.PARSER_PI; return true; }
                if (!strcmp(curToken, "e")) { typToken = TypToken.PARSER_E; return true; }
                if (!strcmp(curToken, "sin")) { typToken = TypToken.PARSER_SIN; return true; }
                if (!strcmp(curToken, "cos")) { typToken = TypToken.PARSER_COS; return true; }
                if (!strcmp(curToken, "tg")) { typToken = TypToken.PARSER_TG; return true; }
                if (!strcmp(curToken, "ctg")) { typToken = TypToken.PARSER_CTG; return true; }
                if (!strcmp(curToken, "arcsin")) { typToken = TypToken.PARSER_ARCSIN; return true; }
                if (!strcmp(curToken, "arccos")) { typToken = TypToken.PARSER_ARCCOS; return true; }
                if (!strcmp(curToken, "arctg")) { typToken = TypToken.PARSER_ARCTG; return true; }
                if (!strcmp(curToken, "arcctg")) { typToken = TypToken.PARSER_ARCCTG; return true; }
                if (!strcmp(curToken, "sh")) { typToken = TypToken.PARSER_SH; return true; }
                if (!strcmp(curToken, "ch")) { typToken = TypToken.PARSER_CH; return true; }
                if (!strcmp(curToken, "th")) { typToken = TypToken.PARSER_TH; return true; }
                if (!strcmp(curToken, "cth")) { typToken = TypToken.PARSER_CTH; return true; }
                if (!strcmp(curToken, "exp")) { typToken = TypToken.PARSER_EXP; return true; }
                if (!strcmp(curToken, "lg")) { typToken = TypToken.PARSER_LG; return true; }
                if (!strcmp(curToken, "ln")) { typToken = TypToken.PARSER_LN; return true; }
                if (!strcmp(curToken, "sqrt")) { typToken = TypToken.PARSER_SQRT; return true; }
                if (!strcmp(curToken, "abs")) { typToken = TypToken.PARSER_ABS; return true; }
                if (!strcmp(curToken, "min")) { typToken = TypToken.PARSER_MIN; return true; }
                if (!strcmp(curToken, "max")) { typToken = TypToken.PARSER_MAX; return true; }

                if (!strcmp(curToken, "and")) { typToken = TypToken.PARSER_AND; return true; }
                if (!strcmp(curToken, "or")) { typToken = TypToken.PARSER_OR; return true; }
                if (!strcmp(curToken, "not")) { typToken = TypToken.PARSER_NOT; return true; }

                SendError(0);
            }
            else
                if (IsDigit() || IsPoint())
            {
                // Takes digits, then an optional point and more digits, so "12.5", "5." and ".5"
                // all lex as numbers. There is no exponent form.
                while (IsDigit())
                    curToken += expr[pos++].ToString();
                if (IsPoint())
                {
                    curToken += expr[pos++].ToString();
                    while (IsDigit())
                        curToken += expr[pos++].ToString();
                }
                typToken = TypToken.PARSER_NUMBER;
                return true;
            }
            else
            {
                // Consumes the unknown character so that LastErrorPos = pos - 1 points at it.
                curToken = expr[pos++].ToString();
                SendError(1);
            }
            return false;
        }
        /// <summary>
        /// Precedence from lowest to highest: and/or, comparisons, + and -, * / %, ^, not, unary
        /// sign, then functions, constants and brackets.
        /// </summary>
        private TParserNode Expr() => Expr_a();
        /// <summary>
        /// and and or share one level and group left to right: "1 or 0 and 0" is (1 or 0) and 0 =
        /// 0.
        /// </summary>
        private TParserNode Expr_a()
        {
            TParserNode res = Expr_b();
            while ((typToken == TypToken.PARSER_AND) ||
                   (typToken == TypToken.PARSER_OR)
                  )
            {
                if (typToken == TypToken.PARSER_AND)
                {
                    GetToken();
                    res = CreateNode((int)TypNode.OP_AND, res, Expr_b());
                    continue;
                }
                if (typToken == TypToken.PARSER_OR)
                {
                    GetToken();
                    res = CreateNode((int)TypNode.OP_OR, res, Expr_b());
                    continue;
                }
            }
            return res;
        }
        private TParserNode Expr_b()
        {
            TParserNode res = Expr_c();
            while ((typToken == TypToken.PARSER_EQUAL) ||
                   (typToken == TypToken.PARSER_NOT_EQUAL) ||
                   (typToken == TypToken.PARSER_MORE) ||
                   (typToken == TypToken.PARSER_LESS) ||
                   (typToken == TypToken.PARSER_MORE_OR_EQUAL) ||
                   (typToken == TypToken.PARSER_LESS_OR_EQUAL)
                  )
            {
                // Relies on the six comparison tokens and nodes being in the same order. Example:
                // PARSER_MORE is PARSER_EQUAL+2, so the node is OP_EQUAL+2 = OP_MORE. Chains group
                // left to right: "3>2>1" is (1)>1 = 0.
                int type = (int)TypNode.OP_EQUAL + (int)typToken - (int)TypToken.PARSER_EQUAL;
                GetToken();
                res = CreateNode(type, res, Expr_c());
            }
            return res;
        }
        private TParserNode Expr_c()
        {
            TParserNode res = Expr1();
            while (typToken == TypToken.PARSER_PLUS || typToken == TypToken.PARSER_MINUS)
            {
                if (typToken == TypToken.PARSER_PLUS)
                {
                    GetToken();
                    res = CreateNode((int)TypNode.OP_PLUS, res, Expr1());
                    continue;
                }
                if (typToken == TypToken.PARSER_MINUS)
                {
                    GetToken();
                    res = CreateNode((int)TypNode.OP_MINUS, res, Expr1());
                    continue;
                }
            }
            return res;
        }

        /// <summary>
        /// % truncates both sides to int when evaluated, so 7.9 % 3.2 gives 7 % 3 = 1.
        /// </summary>
        private TParserNode Expr1()
        {
            TParserNode res = Expr2();
            while (typToken == TypToken.PARSER_MULTIPLY ||
                   typToken == TypToken.PARSER_DIVIDE ||
                   typToken == TypToken.PARSER_PERCENT)
            {
                if (typToken == TypToken.PARSER_MULTIPLY)
                {
                    GetToken();
                    res = CreateNode((int)TypNode.OP_MULTIPLY, res, Expr2());
                    continue;
                }
                if (typToken == TypToken.PARSER_DIVIDE)
                {
                    GetToken();
                    res = CreateNode((int)TypNode.OP_DIVIDE, res, Expr2());
                    continue;
                }
                if (typToken == TypToken.PARSER_PERCENT)
                {
                    GetToken();
                    res = CreateNode((int)TypNode.OP_PERCENT, res, Expr2());
                    continue;
                }
            }
            return res;
        }
        /// <summary>
        /// Groups left to right: 2^3^2 is (2^3)^2 = 64.
        /// </summary>
        private TParserNode Expr2()
        {
            TParserNode res = Expr2_a();
            while (typToken == TypToken.PARSER_POWER)
            {
                GetToken();
                res = CreateNode((int)TypNode.OP_POWER, res, Expr2_a());
            }
            return res;
        }
        /// <summary>
        /// not applies to a single operand of ^ and allows only one level: "not not 1" fails with
        /// "Unexpected 'not'".
        /// </summary>
        private TParserNode Expr2_a()
        {
            if (typToken == TypToken.PARSER_NOT)
            {
                GetToken();
                return CreateNode((int)TypNode.OP_NOT, Expr3());
            }
            return Expr3();
        }
        /// <summary>
        /// One sign per operand, and it binds tighter than ^: "-2^2" is (-2)^2 = 4, while "--2"
        /// fails. "2*-3" works and gives -6.
        /// </summary>
        private TParserNode Expr3()
        {
            TParserNode res;
            if (typToken == TypToken.PARSER_PLUS)
            {
                GetToken();
                res = Expr4();
            }
            else
            if (typToken == TypToken.PARSER_MINUS)
            {
                GetToken();
                res = CreateNode((int)TypNode.OP_UMINUS, Expr4());
            }
            else
                res = Expr4();
            return res;
        }
        private TParserNode Expr4()
        {
            TParserNode res;
            // Covers every named function and also x, so x must be written with brackets as x(0).
            // The node code comes from the same offset, since PARSER_SIN..PARSER_X and
            // OP_SIN..OP_X list names in the same order.
            if (typToken >= TypToken.PARSER_SIN && typToken <= TypToken.PARSER_X)
            {
                res = CreateNode((int)TypNode.OP_SIN + (int)typToken - (int)TypToken.PARSER_SIN);
                GetToken();
                if (typToken != TypToken.PARSER_L_BRACKET)
                    SendError(4);
                // At most 256 arguments are kept.
                TParserNode[] paramArray = new TParserNode[256];
                int len = 0;
                do
                {
                    // The first pass consumes the opening bracket and later passes consume each
                    // comma or semicolon, so max(1;5,3) gives three arguments.
                    GetToken();
                    if (256 != len)
                    {
                        paramArray[len] = Expr();
                        // The first argument goes in left, so a function node is never taken for a
                        // leaf in CalcTree.
                        if (len == 0)
                            res.left = paramArray[len];
                        len++;
                    }
                }
                while (typToken == TypToken.PARSER_COMMA);
                // For two or more arguments, right holds the last one. min and max read paramArr;
                // the other functions read only left.
                if (len >= 2)
                    res.right = paramArray[len - 1];
                res.paramArr = paramArray;
                res.paramArrLen = len;
                // '(' and '[' both open and ')' and ']' both close, so "sin(0]" parses.
                if (typToken != TypToken.PARSER_R_BRACKET)
                    SendError(5);
                GetToken();
                return res;
            }
            res = Expr5();
            return res;
        }

        /// <summary>
        /// Handles the operands that stand alone: numbers, pi, e and bracketed sub-expressions. Any
        /// other token here is an error.
        /// </summary>
        private TParserNode Expr5()
        {
            TParserNode res;
            switch (typToken)
            {
                case TypToken.PARSER_NUMBER:
                    // The invariant culture makes '.' the decimal separator whatever the machine's
                    // locale is.
                    res = CreateNode(double.Parse(curToken, CultureInfo.InvariantCulture));
                    GetToken();
                    break;
                case TypToken.PARSER_PI:
                    res = CreateNode(Math.PI);
                    GetToken();
                    break;
                case TypToken.PARSER_E:
                    res = CreateNode(Math.E);
                    GetToken();
                    break;
                case TypToken.PARSER_L_BRACKET:
                    GetToken();
                    res = Expr();
                    if (typToken != TypToken.PARSER_R_BRACKET)
                        SendError(5);
                    GetToken();
                    break;
                default:
                    res = null;
                    SendError(6);
                    break;
            }
            return res;
        }

        /// <summary>
        /// value holds either a literal or a TypNode code. Only the presence of children tells the
        /// two apart.
        /// </summary>
        private class TParserNode
        {
            public double value;
            public TParserNode left;
            public TParserNode right;
            public TParserNode[] paramArr;
            public int paramArrLen;
            public TParserNode()
            {
                value = 0;
                left = null;
                right = null;
                paramArr = null;
                paramArrLen = 0;
            }
            public TParserNode(double _value, TParserNode _left, TParserNode _right)
            {
                value = _value; left = _left; right = _right;
                paramArr = null;
                paramArrLen = 0;
            }
            public TParserNode(double _value, TParserNode[] _paramArr, int _paramArrLen)
            {
                value = _value; left = null; right = null;
                paramArr = _paramArr;
                paramArrLen = _paramArrLen;
            }
        }
        /// <summary>
        /// Order matters: Expr_b and Expr4 map tokens to nodes by offset, and Expr4 tests a range
        /// from PARSER_SIN to PARSER_X.
        /// </summary>
        private enum TypToken
        {
            PARSER_PLUS, PARSER_MINUS, PARSER_MULTIPLY, PARSER_DIVIDE, PARSER_PERCENT, PARSER_POWER,
            PARSER_SIN, PARSER_COS, PARSER_TG, PARSER_CTG, PARSER_ARCSIN, PARSER_ARCCOS,
            PARSER_ARCTG, PARSER_ARCCTG, PARSER_SH, PARSER_CH, PARSER_TH, PARSER_CTH,
            PARSER_EXP, PARSER_LG, PARSER_LN, PARSER_SQRT, PARSER_ABS, PARSER_MIN, PARSER_MAX,
            PARSER_X, PARSER_EQUAL, PARSER_NOT_EQUAL, PARSER_MORE, PARSER_LESS, PARSER_MORE_OR_EQUAL, PARSER_LESS_OR_EQUAL,
            PARSER_AND, PARSER_OR, PARSER_NOT,
            PARSER_COMMA,
            PARSER_L_BRACKET, PARSER_R_BRACKET,
            PARSER_E, PARSER_PI,
            PARSER_NUMBER,
            PARSER_END
        };
	
        /// <summary>
        /// Codes are stored in TParserNode.value as doubles, and CalcTree casts them back through
        /// int.
        /// </summary>
        private enum TypNode
        {
            OP_PLUS, OP_MINUS, OP_MULTIPLY, OP_DIVIDE, OP_PERCENT, OP_POWER, OP_UMINUS,
            OP_SIN, OP_COS, OP_TG, OP_CTG, OP_ARCSIN, OP_ARCCOS, OP_ARCTG, OP_ARCCTG,
            OP_SH, OP_CH, OP_TH, OP_CTH,
            OP_EXP, OP_LG, OP_LN, OP_SQRT, OP_ABS, OP_MIN, OP_MAX,
            OP_X, OP_EQUAL, OP_NOT_EQUAL, OP_MORE, OP_LESS, OP_MORE_OR_EQUAL, OP_LESS_OR_EQUAL,
            OP_AND, OP_OR, OP_NOT
        }
        /// <summary>
        /// Evaluates by post-order recursion and returns a double. Comparisons and logic yield 1 or
        /// 0 and treat any nonzero value as true.
        /// </summary>
        private double CalcTree(TParserNode tree)
        {
            // A node with no children is a literal. Every operator or function node has at least
            // left set.
            if (tree.left == null && tree.right == null)
                return tree.value;
            double left;
	        switch((TypNode)(int)tree.value)
            {
                case TypNode.OP_PLUS: return CalcTree(tree.left) + CalcTree(tree.right);
                case TypNode.OP_MINUS: return CalcTree(tree.left) - CalcTree(tree.right);
                case TypNode.OP_MULTIPLY: return CalcTree(tree.left) * CalcTree(tree.right);
                case TypNode.OP_DIVIDE: return CalcTree(tree.left) / CalcTree(tree.right);
                case TypNode.OP_PERCENT: return (int)CalcTree(tree.left) % (int)CalcTree(tree.right);
                case TypNode.OP_POWER:
                    double powV = CalcTree(tree.left);
                    double powP = CalcTree(tree.right);
                    // The check rejects 0^-1 and (-8)^(1/3) by throwing. It sets LastError to null
                    // first, so after a power that passes, LastError is null rather than empty.
                    LastError = null;
                    if (0 == powV && powP < 0)
                        LastError = "Pow function (x^power) scope error: x == 0 and power < 0.";
                    if (powV < 0 && Math.Round(powP) != powP)
                        LastError = "Pow function (x^power) scope error: x < 0 and power is not integer.";
                    if (LastError != null)
                        throw new Exception(LastError);
                    return (double)Math.Pow(powV, powP);
                
                case TypNode.OP_UMINUS: return -CalcTree(tree.left);
                case TypNode.OP_SIN: return Math.Sin(CalcTree(tree.left));
                case TypNode.OP_COS: return Math.Cos(CalcTree(tree.left));
                case TypNode.OP_TG: return Math.Tan(CalcTree(tree.left));
                // At tan = 0, such as ctg(0), this is 1/0 and gives infinity rather than an error.
                case TypNode.OP_CTG: return 1 / Math.Tan(CalcTree(tree.left));
                case TypNode.OP_ARCSIN: return Math.Asin((double)CalcTree(tree.left));
                case TypNode.OP_ARCCOS: return Math.Acos((double)CalcTree(tree.left));
                case TypNode.OP_ARCTG: return Math.Atan((double)CalcTree(tree.left));
                // Computed as pi/2 - atan(v), so arcctg(0) = pi/2.
                case TypNode.OP_ARCCTG: return Math.PI/2 - Math.Atan((double)CalcTree(tree.left));
                // sh, ch, th and cth are built from Math.Exp directly. For example, sh(0) = 0 and
                // ch(0) = 1.
                case TypNode.OP_SH: left = CalcTree(tree.left); return (Math.Exp(left) - Math.Exp(-left)) / 2;
                case TypNode.OP_CH: left = CalcTree(tree.left); return (Math.Exp(left) + Math.Exp(-left)) / 2;
                case TypNode.OP_TH: left = CalcTree(tree.left); return (Math.Exp(left) - Math.Exp(-left)) / (Math.Exp(left) + Math.Exp(-left));
                case TypNode.OP_CTH: left = CalcTree(tree.left); return (Math.Exp(left) + Math.Exp(-left)) / (Math.Exp(left) - Math.Exp(-left));
                case TypNode.OP_EXP: return Math.Exp((double)CalcTree(tree.left));
                case TypNode.OP_LG: return Math.Log10((double)CalcTree(tree.left));
                case TypNode.OP_LN: return Math.Log((double)CalcTree(tree.left));
                case TypNode.OP_SQRT: return Math.Sqrt((double)CalcTree(tree.left));
                case TypNode.OP_ABS: return Math.Abs((double)CalcTree(tree.left));
                case TypNode.OP_MIN:
                    // Comparisons with NaN are false, so a leading NaN wins: min(sqrt(-1),2) is
                    // NaN, while min(2,sqrt(-1)) is 2.
                    double minValue = CalcTree(tree.paramArr[0]);
                    for (int i = 1; i < tree.paramArrLen; i++)
                    {
                        double v = CalcTree(tree.paramArr[i]);
                        if (minValue > v) minValue = v;
                    }
                    return (double)minValue;
                case TypNode.OP_MAX:
                    double maxValue = CalcTree(tree.paramArr[0]);
                    for (int i = 1; i < tree.paramArrLen; i++)
                    {
                        double v = CalcTree(tree.paramArr[i]);
                        if (maxValue < v) maxValue = v;
                    }
                    return (double)maxValue;
                // Only the first argument is used, truncated to int: x(1.7) reads x[1]. A null
                // array or an index out of range throws.
                case TypNode.OP_X: return (double)x[(int)CalcTree(tree.left)];
                case TypNode.OP_EQUAL: return (CalcTree(tree.left) == CalcTree(tree.right)) ? 1 : 0;
                case TypNode.OP_NOT_EQUAL: return (CalcTree(tree.left) == CalcTree(tree.right)) ? 0 : 1;
                case TypNode.OP_MORE: return (CalcTree(tree.left) > CalcTree(tree.right)) ? 1 : 0;
                case TypNode.OP_LESS: return (CalcTree(tree.left) < CalcTree(tree.right)) ? 1 : 0;
                case TypNode.OP_MORE_OR_EQUAL: return (CalcTree(tree.left) >= CalcTree(tree.right)) ? 1 : 0;
                case TypNode.OP_LESS_OR_EQUAL: return (CalcTree(tree.left) <= CalcTree(tree.right)) ? 1 : 0;
                // C# || stops once the left side is 0, so "0 and 0^-1" returns 0 without the power
                // error. In the same way "1 or 0^-1" returns 1.
                case TypNode.OP_AND: return (0 == CalcTree(tree.left) || 0==CalcTree(tree.right)) ? 0 : 1;
                case TypNode.OP_OR: return (0 == CalcTree(tree.left) && 0 == CalcTree(tree.right)) ? 0 : 1;
                case TypNode.OP_NOT: return (0 == CalcTree(tree.left)) ? 1 : 0;
            }
            // Reached only for a code with no case here, and returns 0.
            return 0;
        }
        /// <summary>
        /// Needs root from a successful Compile, and stores the value in result.
        /// </summary>
        private double Evaluate()
        {
            result = CalcTree(root);
            return result;
        }
        /// <summary>
        /// Installs the array read by x(n), then evaluates the compiled tree.
        /// </summary>
        private double Evaluate(params double[] x)
        {
            SetX((double[])x);
            return Evaluate();
        }
    }
}
