/*
 * Checks the server variable models. The tests cover copy constructors that clone a template's
 * settings, typed Value access on the generic models, and change notification. They also check
 * which values the copy shares with the template rather than copying.
 */
using System;
using System.Collections.Generic;
using NormeTra.UaBase;
using NormeTra.UaServer;
using Xunit;

namespace NormeTra.Tests
{
    public class VariableModelTests
    {
        [Fact]
        public void AnalogModelCopiesItsTemplateAndTypesItsValue()
        {
            var template = new AnalogUnitRangeModel<double>
            {
                Definition = "flow",
                ValuePrecision = 0.5,
                EngineeringUnits = new EUInformation { UnitId = 4, DisplayName = new LocalizedText("l/s") },
                EURange = new Range { Low = 0, High = 100 },
                InstrumentRange = new Range { Low = -1, High = 101 },
                Value = 42.0
            };

            // The copy constructor takes every setting from the template.
            var copy = new AnalogUnitRangeModel<double>(template);

            Assert.Equal("flow", copy.Definition);
            Assert.Equal(0.5, copy.ValuePrecision);
            Assert.Equal(4, copy.EngineeringUnits.UnitId);
            // Structured settings become new instances holding equal values.
            Assert.NotSame(template.EngineeringUnits, copy.EngineeringUnits);
            Assert.Equal(100, copy.EURange.High);
            Assert.NotSame(template.EURange, copy.EURange);
            Assert.Equal(-1, copy.InstrumentRange.Low);
            Assert.Equal(42.0, copy.Value);

            // Changing the copy's range leaves the template's High at 100.
            copy.EURange.High = 50;
            Assert.Equal(100, template.EURange.High);
        }

        [Fact]
        public void TypedValueDefaultsWhenEmptyAndRejectsAnotherType()
        {
            var model = new DataItemModel<int>();
            // An empty model returns default(int), and its precision stays null.
            Assert.Equal(0, model.Value);
            Assert.Null(model.ValuePrecision);

            ((DataItemModel)model).Value = 5L;
            Assert.Throws<InvalidCastException>(() => model.Value);
        }

        [Fact]
        public void SettingAValueReportsTheChangeOnce()
        {
            var model = new BaseAnalogModel<double>();
            var changed = new List<string>();
            model.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            model.Value = 1.5;
            // Assigning an equal value raises no event, so each property is reported once, in
            // assignment order.
            model.Value = 1.5;
            model.Definition = "level";

            Assert.Equal(new[] { "Value", "Definition" }, changed);
        }

        [Fact]
        public void ArrayModelsCloneTheirSettingsAndLeaveMissingOnesNull()
        {
            var template = new CubeItemModel
            {
                AxisScaleType = AxisScaleEnumeration.Log,
                Title = new LocalizedText("cube"),
                EngineeringUnits = new EUInformation { UnitId = 1 },
                XAxisDefinition = new AxisInformation { AxisSteps = new[] { 1.0, 2.0 } },
                Value = new[] { 1.0 }
            };

            var copy = new CubeItemModel(template);

            Assert.Equal(AxisScaleEnumeration.Log, copy.AxisScaleType);
            Assert.Equal("cube", copy.Title.Text);
            // The title, units and axis steps are cloned rather than shared.
            Assert.NotSame(template.Title, copy.Title);
            Assert.NotSame(template.EngineeringUnits, copy.EngineeringUnits);
            Assert.NotSame(template.XAxisDefinition.AxisSteps, copy.XAxisDefinition.AxisSteps);
            // Settings the template left unset stay null in the copy.
            Assert.Null(copy.YAxisDefinition);
            Assert.Null(copy.EURange);
            Assert.Null(copy.InstrumentRange);
            // The value array itself is shared with the template.
            Assert.Same(template.Value, copy.Value);

            var points = new XVTypeCollection { new XVType { X = 1, Value = 2 } };
            var xy = new XYArrayItemModel(new XYArrayItemModel { Value = points });
            // The XY model also shares its value collection and leaves the unset axis null.
            Assert.Same(points, xy.Value);
            Assert.Null(xy.XAxisDefinition);
        }

        [Fact]
        public void DiscreteModelsCopyTheirStates()
        {
            var state = new EnumValueType { Value = 1, DisplayName = new LocalizedText("On") };
            var template = new MultiStateValueDiscreteModel<long>
            {
                EnumValues = new[] { state },
                ValueAsText = new LocalizedText("On"),
                Value = 1
            };

            var copy = new MultiStateValueDiscreteModel<long>(template);

            // The state array is new, but its elements are the same objects.
            Assert.NotSame(template.EnumValues, copy.EnumValues);
            Assert.Same(state, copy.EnumValues[0]);
            Assert.NotSame(template.ValueAsText, copy.ValueAsText);
            Assert.Equal(1, copy.Value);

            // A copy of a template built inline keeps its state names.
            var names = new MultiStateDiscreteModel<uint>(new MultiStateDiscreteModel<uint> { EnumStrings = new[] { new LocalizedText("Off") } });
            Assert.Equal("Off", names.EnumStrings[0].Text);

            var time = new DateTime(2026, 1, 2, 0, 0, 0, DateTimeKind.Utc);
            // Condition variables keep both their timestamp and their value across the copy.
            var condition = new ConditionVariableModel(new ConditionVariableModel { SourceTimestamp = time, Value = true });
            Assert.Equal(time, condition.SourceTimestamp);
            Assert.Equal(true, condition.Value);
        }
    }
}
