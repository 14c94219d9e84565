/*
 * Unit tests of the MMML script engine. ValueExpressionTests parse expression strings with
 * ValueNode.parseValueString and evaluate them, with an IMovableObject supplying $ variables.
 * ActionNodeTests parse action XML with ActionListParser, run the resulting tree against a
 * MovableSprite and read its flag fields afterwards to see which actions ran. Ages are advanced by
 * hand with UpdateAge, so the timing tests need no game loop.
 */
using System;
using System.Globalization;
using System.Xml.Linq;
using TeldeVio;
using TeldeVio.MMML;
using Xunit;

namespace HybridBulletHellSimulator.Tests
{
    public class ValueExpressionTests
    {
        private static float Eval(string expression, IMovableObject src = null)
        {
            // src only supplies values for $ variables, so null is fine for expressions without
            // them.
            return new ValueNode(ValueNode.parseValueString(expression)).GetValue(src);
        }

        [Fact]
        public void EvaluatesLeftToRightWithoutPrecedence()
        {
            // (2 + 3) * 4 gives 20, where normal precedence would give 14.
            Assert.Equal(20f, Eval("2+3*4"));
            // A value with no operator before it is added; a second operator replaces the first.
            Assert.Equal(5f, Eval("(2)(3)"));
            // By the rule above, - replaces *, so this is 5 - 2.
            Assert.Equal(3f, Eval("5*-2"));
            // The group is evaluated first: 2 * 2 = 4, and 10 / 4 = 2.5.
            Assert.Equal(2.5f, Eval("10/(2*2)"));

            // Scripts write decimals with a dot, whatever the phone's culture.
            CultureInfo culture = CultureInfo.CurrentCulture;
            // German culture uses a comma as its decimal separator, so a culture-dependent parse
            // would misread 1.5; the finally block restores the culture for later tests.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(3f, Eval("1.5*2"));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void StaticGroupsFoldAndVariablesStayLive()
        {
            var folded = new ValueNode(ValueNode.parseValueString("(2+3)*2"));
            // A group made only of constants is folded once, when the node is built.
            Assert.Equal(VALUE_TYPE.STATIC, folded.valueType);
            Assert.Equal(10f, folded.GetValue(null));

            // $I2 reads flagi2 even though it is written with a capital, so the first value is (2
            // + 1) * 3 = 9; after flagf1 changes to 4 it is (4 + 1) * 3 = 15, so the value is
            // recomputed on each GetValue.
            var live = new ValueNode(ValueNode.parseValueString("($f1+1)*$I2"));
            Assert.Equal(VALUE_TYPE.GROUP, live.valueType);
            var target = new MovableSprite { flagf1 = 2, flagi2 = 3 };
            Assert.Equal(9f, live.GetValue(target));
            target.flagf1 = 4;
            Assert.Equal(15f, live.GetValue(target));
        }

        [Fact]
        public void MalformedExpressionsThrow()
        {
            // xUnit's Throws demands exactly the type given, so the first three must throw a plain
            // Exception, while a stray closing parenthesis throws InvalidOperationException.
            Assert.Contains("Unsupported Token", Assert.Throws<Exception>(() => Eval("2#3")).Message);
            Assert.Contains("missing )", Assert.Throws<Exception>(() => Eval("(2+3")).Message);
            Assert.Contains("Unidentified variable", Assert.Throws<Exception>(() => Eval("$nope+1")).Message);
            Assert.Throws<InvalidOperationException>(() => Eval("2)"));
        }
    }

    public class ActionNodeTests
    {
        private static ActionNode Parse(string xml)
        {
            return new ActionListParser().parseBaseActionNode(XElement.Parse(xml));
        }

        private static MovableSprite Target()
        {
            return new MovableSprite { ObjectIsActive = true, ObjectLifespan = 10 };
        }

        [Fact]
        public void IfRunsChildrenOnlyWhenItsComparisonHolds()
        {
            // Only the second if runs, because lesser holds for equal operands (2 and 2); greater
            // with 1 and 2 does not, so f1 stays 0. The 7.9 written to i1 is truncated to 7.
            var node = Parse(@"<action>
                <if left='1' right='2' comparetype='greater'><setflag flag='f1' value='1'/></if>
                <if left='2' right='2' comparetype='lesser'><setflag flag='f2' value='$f2+1'/></if>
                <setflag flag='i1' value='7.9'/></action>");
            var target = Target();
            Assert.Equal(ACTIONRUNRESULTS.CONTINUE, node.Run(target, null));
            Assert.Equal(0f, target.flagf1);
            Assert.Equal(1f, target.flagf2);
            Assert.Equal(7, target.flagi1);
        }

        [Fact]
        public void ExIfThatHoldsStopsItsListButNotTheParents()
        {
            // f1 is 0, so the exif holds: it sets i1, then stops its own action list, so i2 stays
            // 0, while the outer list goes on and sets f2.
            var node = Parse(@"<action>
                <action><exif left='$f1' right='0' comparetype='equal'><setflag flag='i1' value='1'/></exif>
                    <setflag flag='i2' value='1'/></action>
                <setflag flag='f2' value='1'/></action>");
            var target = Target();
            Assert.Equal(ACTIONRUNRESULTS.CONTINUE, node.Run(target, null));
            Assert.Equal(1, target.flagi1);
            Assert.Equal(0, target.flagi2);
            Assert.Equal(1f, target.flagf2);
        }

        [Fact]
        public void DieAbortsEveryAncestor()
        {
            // The die runs because f1 is 0; it deactivates the target and returns ABORT through
            // both levels, so the setflag of f2 never runs.
            var node = Parse(@"<action><action><ifflag flag='f1' value='0'><die/></ifflag></action>
                <setflag flag='f2' value='1'/></action>");
            var target = Target();
            Assert.Equal(ACTIONRUNRESULTS.ABORT, node.Run(target, null));
            Assert.False(target.ObjectIsActive);
            Assert.Equal(0f, target.flagf2);
        }

        [Fact]
        public void EveryFiresOnItsIntervalAndThenStops()
        {
            var node = Parse(@"<action><every duration='0.5'><setflag flag='i1' value='$i1+1'/></every>
                <setflag flag='i2' value='$i2+1'/></action>");
            var target = Target();
            // After 0.25 s the every has not fired, and the setflag after it runs.
            target.UpdateAge(0.25f);
            node.Run(target, null);
            Assert.Equal(0, target.flagi1);
            Assert.Equal(1, target.flagi2);

            // At 0.5 s the every fires and resets the iterative age to 0, and on that run the
            // setflag after it does not run, so i2 stays 1.
            target.UpdateAge(0.25f);
            node.Run(target, null);
            Assert.Equal(1, target.flagi1);
            Assert.Equal(1, target.flagi2);
            Assert.Equal(0f, target.ObjectIterativeAge);
        }

        [Fact]
        public void AfterRunsOnEveryRunOnceItsTimeHasCome()
        {
            var node = Parse(@"<action><after duration='1'><setflag flag='i1' value='$i1+1'/></after></action>");
            var target = Target();
            // At age 0 the after does nothing; once the age reaches 1, each of the next two runs
            // fires it, giving 2.
            node.Run(target, null);
            target.UpdateAge(1f);
            node.Run(target, null);
            node.Run(target, null);
            Assert.Equal(2, target.flagi1);
        }

        [Fact]
        public void UnknownTagsBecomeNullEntries()
        {
            var node = Parse("<action><bogus/><die/></action>");
            // The unknown tag keeps its slot as a null entry, so die stays at index 1.
            Assert.Equal(2, node.actions.Length);
            Assert.Null(node.actions[0]);
        }
    }
}
