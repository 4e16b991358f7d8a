/*
 * Declares the schema for the Droid emulation action category with a fluent builder, as data only
 * and with no runtime behaviour. Build defines the category, its target and its summary text, then
 * registers the Touch, KeyPress, Swipe, ImageClick and PixelClick actions, each paired with a
 * private Build* method that receives an ActionTypeBuilder. Each Build* method declares a single
 * variant whose Param calls follow the order of the parameter array quoted in that variant's
 * description. Minimum-version rules are attached before the parameters: MinVersionWhen fires on
 * one exact value, MinVersionWhenNotEmpty on any value, MinVersionWhenNotEqual on anything but the
 * given default, and PixelClick also sets an unconditional MinVersion. Only ImageClick and
 * PixelClick declare Result variables, for the matched X and Y.
 */
using CyneRex.TemplateManipulator.Droid.Enums.Emulation;
using CyneRex.TemplateManipulator.Schema.Builder;
using CyneRex.TemplateManipulator.Schema.Model;
using CyneRex.TemplateManipulator.V4.Enums;

namespace CyneRex.TemplateManipulator.Schema.Categories
{
    /// <summary>Authoring entry for the Droid Emulation action category.</summary>
    public static class DroidEmulationCategory
    {
        /// <summary>
        /// The category is built fresh on each call, because an expression-bodied method reruns the
        /// whole chain every time and nothing is cached here. The Build* methods are passed as
        /// method groups, so the category builder decides when to invoke them with an
        /// ActionTypeBuilder. The final Build() call turns the collected title, summary and actions
        /// into the ActionCategory that is returned. Adding an action takes a matching
        /// EmulationActionTypeDroid value, a short description and a new Build* method. The
        /// category summary text counts the actions, so it must change too when one is added or
        /// removed.
        /// </summary>
        public static ActionCategory Build() =>
            Category.Define(ActionAvailableTypeV4.CategoryDroidEmulation)
                .Targets(V4.CatalogTarget.Droid)
                .Title("Droid emulation")
                .Summary("ZDroid-only: mobile input emulation (touch / swipe / scroll / keyboard / image-click / pixel-click). " +
                         "The category has exactly five actions — Touch, KeyPress, Swipe, ImageClick, PixelClick. " +
                         "Scrolling is Swipe: there is no Scroll action, and no other action in ZenvalorDroid scrolls the screen.")
                .Action(EmulationActionTypeDroid.Touch, "Touch — single-tap or long-tap at coordinates.", BuildTouch)
                .Action(EmulationActionTypeDroid.KeyPress, "Key press — type text via keyboard.", BuildKeyPress)
                .Action(EmulationActionTypeDroid.Swipe, "Swipe / scroll — drag from a start point to an end point. " +
                                                        "Scrolling is done with this action; there is no separate Scroll action.", BuildSwipe)
                .Action(EmulationActionTypeDroid.ImageClick, "Image click — find a reference image and tap.", BuildImageClick)
                .Action(EmulationActionTypeDroid.PixelClick, "Pixel click — find a pixel by colour and tap.", BuildPixelClick)
                .Build();

        // ---------------------------------------------------------------
        // Touch: [Xmin, Xmax, Ymin, Ymax, Long, ClickDistribution]
        // ---------------------------------------------------------------
        private static void BuildTouch(ActionTypeBuilder a) => a
            .Variant(EmulationActionTypeDroid.Touch,
                "Tap at coordinates. Real parameter array: [Xmin, Xmax, Ymin, Ymax, Long, ClickDistribution]. " +
                "NO BUILT-IN DELAY: unlike the CalabashManipulation actions and ImageClick / PixelClick, this action has no Wait / WaitBeforeFrom / " +
                "WaitBeforeTo parameter — do not try to set one. A pause before this tap is a separate Logic|Pause cube.", v => v
                .Param(ActionEmulationParametersTypeDroid.XMin, p => p.OfKind(ParameterKind.Int).Required()
                    .Description("Minimum X coordinate (px)."))
                .Param(ActionEmulationParametersTypeDroid.XMax, p => p.OfKind(ParameterKind.Int).Required()
                    .Description("Maximum X coordinate (px)."))
                .Param(ActionEmulationParametersTypeDroid.YMin, p => p.OfKind(ParameterKind.Int).Required()
                    .Description("Minimum Y coordinate (px)."))
                .Param(ActionEmulationParametersTypeDroid.YMax, p => p.OfKind(ParameterKind.Int).Required()
                    .Description("Maximum Y coordinate (px)."))
                .Param(ActionEmulationParametersTypeDroid.Long, p => p.OfKind(ParameterKind.Bool).Values("true", "false")
                    .Description("If true, perform a long-touch instead of a regular tap."))
                .Param(ActionEmulationParametersTypeDroid.ClickDistribution, p => p.OfKind(ParameterKind.Enum).Required()
                    .Values<ClickDistributionTypeDroid>()
                    .Description("How to pick the exact point inside the rectangle (Normal / Random)."))
            );

        // ---------------------------------------------------------------
        // KeyPress: [Text, Latency]   (Latency conditional bump at 7.7.0.0)
        // NO Wait PARAMETER: a pause before typing is a separate Logic|Pause cube.
        // ---------------------------------------------------------------
        private static void BuildKeyPress(ActionTypeBuilder a) => a
            .Variant(EmulationActionTypeDroid.KeyPress,
                "Type text via keyboard. Real parameter array: [Text, Latency]. " +
                "NO BUILT-IN DELAY: there is no Wait / WaitBeforeFrom / WaitBeforeTo parameter here — Latency only spaces out individual keystrokes. " +
                "A pause before typing is a separate Logic|Pause cube. Latency non-empty → 2.2.5.0.", v => v
                .MinVersionWhenNotEmpty(ActionEmulationParametersTypeDroid.Latency, "7.7.0.0")
                .Param(ActionEmulationParametersTypeDroid.Text, p => p.OfKind(ParameterKind.String).Required()
                    .Description("Text to type."))
                .Param(ActionEmulationParametersTypeDroid.Latency, p => p.OfKind(ParameterKind.Int)
                    .Description("Per-keystroke latency in ms. Non-empty → ZDroid 2.2.5.0+."))
            );

        // ---------------------------------------------------------------
        // Swipe: [Xmin, Xmax, Ymin, Ymax, LongTouchAndSwipe, Duration,
        //        Curved, Bending]
        // NO Wait PARAMETER: Duration is the length of the gesture itself.
        // ---------------------------------------------------------------
        private static void BuildSwipe(ActionTypeBuilder a) => a
            .Variant(EmulationActionTypeDroid.Swipe,
                "Swipe gesture from a start point to an end point. THIS IS ALSO HOW YOU SCROLL: there is no Scroll action in ZenvalorDroid — " +
                "scrolling a list, feed or page is a Swipe. A 'Scroll' action does not exist in this category and must never be named. " +
                "Real parameter array: [Xmin, Xmax, Ymin, Ymax, LongTouchAndSwipe, Duration, Curved, Bending]. " +
                "THE FOUR COORDINATES ARE TWO POINTS, NOT A RECTANGLE — this is the #1 way this action is filled in wrongly. " +
                "The gesture runs from (Xmin, Ymin) = START, where the finger touches down, to (Xmax, Ymax) = END, where it lifts. " +
                "Despite the min/max names there is no range and no bounding box here: the 'max' fields are simply the second point, " +
                "and a correct swipe very often has Ymax LOWER than Ymin (or Xmax lower than Xmin). " +
                "Do NOT normalise, sort or swap them into min<max order, and do NOT reuse the rectangle reading these same names have in the Touch action. " +
                "Worked example on a 1080x1920 screen: to scroll a feed forward (content moves up, revealing what is below) " +
                "the finger starts near the bottom and travels to the top — Xmin=540, Ymin=1536 (0.8*H), Xmax=540, Ymax=384 (0.2*H). " +
                "Reverse the two Y values for the opposite direction. " +
                "All coordinates are ABSOLUTE pixels within the device's real screen resolution — there is no relative/percentage option, " +
                "so never assume a resolution: read the actual W x H from the GetRawSource top-level layout bounds and compute the points from it. " +
                "NO BUILT-IN DELAY: this action has no Wait / WaitBeforeFrom / WaitBeforeTo parameter (Duration is the length of the gesture itself, not a wait) " +
                "— so in a scroll or pagination loop the wait for the new content to render is a separate Logic|Pause cube before the next read, " +
                "not a parameter here. Curved=1 → 2.3.6.0; Bending non-empty AND != 0.2 → 2.4.3.0.", v => v
                .MinVersionWhen(ActionEmulationParametersTypeDroid.Curved, "7.7.6.0", "1")
                .MinVersionWhenNotEqual(ActionEmulationParametersTypeDroid.Bending, "7.8.7.0", "0.2")
                .Param(ActionEmulationParametersTypeDroid.XMin, p => p.OfKind(ParameterKind.Int).Required()
                    .Description("X of the START point, where the finger touches down (px). Not a lower bound — see the action description."))
                .Param(ActionEmulationParametersTypeDroid.XMax, p => p.OfKind(ParameterKind.Int).Required()
                    .Description("X of the END point, where the finger lifts (px). Not an upper bound: it may legitimately be smaller than the start X."))
                .Param(ActionEmulationParametersTypeDroid.YMin, p => p.OfKind(ParameterKind.Int).Required()
                    .Description("Y of the START point, where the finger touches down (px). Not a lower bound — for a forward feed scroll this is the LARGER of the two Y values."))
                .Param(ActionEmulationParametersTypeDroid.YMax, p => p.OfKind(ParameterKind.Int).Required()
                    .Description("Y of the END point, where the finger lifts (px). Not an upper bound: for a forward feed scroll this is the SMALLER of the two Y values."))
                .Param(ActionEmulationParametersTypeDroid.LongTouchAndSwipe, p => p.OfKind(ParameterKind.Bool).Values("true", "false")
                    .Description("If true, do a long-touch before swiping."))
                .Param(ActionEmulationParametersTypeDroid.Duration, p => p.OfKind(ParameterKind.Int)
                    .Description("Swipe duration in ms."))
                .Param(ActionEmulationParametersTypeDroid.Curved, p => p.OfKind(ParameterKind.String).Values("0", "1")
                    .Description("If '1', perform a curved (Bezier) swipe instead of a straight line. ZDroid 2.3.6.0+."))
                .Param(ActionEmulationParametersTypeDroid.Bending, p => p.OfKind(ParameterKind.Double)
                    .Description("Bend factor for the curve. Default 0.2; any other non-empty value → ZDroid 2.4.3.0+."))
            );

        // ---------------------------------------------------------------
        // ImageClick: [Image, Long, ConfidenceInterval, TargetVector,
        //             Wait, ColorMode, Threshold, SearchArea, WaitBeforeFrom,
        //             WaitBeforeTo]
        // NO "Touch" parameter; no Curved/Bending. Outputs X and Y.
        // ---------------------------------------------------------------
        private static void BuildImageClick(ActionTypeBuilder a) => a
            .Variant(EmulationActionTypeDroid.ImageClick,
                "Find a reference image on screen and tap. Real parameter array: [Image, Long, ConfidenceInterval, TargetVector, Wait, ColorMode, " +
                "Threshold, SearchArea, WaitBeforeFrom, WaitBeforeTo]. Conditional bumps: Long empty → 2.2.5.0; ColorMode=Gray → 2.2.5.0; " +
                "WaitBefore* non-empty → 2.4.6.0.", v => v
                .MinVersionWhenNotEmpty(ActionEmulationParametersTypeDroid.WaitBeforeFrom, "7.8.13.0")
                .MinVersionWhenNotEmpty(ActionEmulationParametersTypeDroid.WaitBeforeTo, "7.8.13.0")
                .MinVersionWhen(ActionEmulationParametersTypeDroid.Long, "7.7.0.0", "")
                .MinVersionWhen(ActionEmulationParametersTypeDroid.ColorMode, "7.7.0.0", "Gray")
                .Param(ActionEmulationParametersTypeDroid.Image, p => p.OfKind(ParameterKind.FilePath).Required()
                    .Description("Path to the reference image to find on screen."))
                .Param(ActionEmulationParametersTypeDroid.Long, p => p.OfKind(ParameterKind.Bool).Values("true", "false")
                    .Description("If true, perform a long-touch on the matched image. Empty value (legacy) implies true and triggers ZDroid 2.2.5.0+."))
                .Param(ActionEmulationParametersTypeDroid.ConfidenceInterval, p => p.OfKind(ParameterKind.Int).Range(0, 100)
                    .Description("Minimum match confidence as a percentage 0..100. Defaults to 99 when empty."))
                .Param(ActionEmulationParametersTypeDroid.TargetVector, p => p.OfKind(ParameterKind.String)
                    .Description("Optional click offset vector relative to the matched image."))
                .Param(ActionEmulationParametersTypeDroid.Wait, p => p.OfKind(ParameterKind.Int)
                    .Description("Maximum time to wait for the image to appear (seconds)."))
                .Param(ActionEmulationParametersTypeDroid.ColorMode, p => p.OfKind(ParameterKind.Enum)
                    .Values<ImageColorModeType>()
                    .Description("Image colour mode (RGB / Gray / BlackWhite / Contour). Gray → ZDroid 2.2.5.0+."))
                .Param(ActionEmulationParametersTypeDroid.Threshold, p => p.OfKind(ParameterKind.Int)
                    .Description("Threshold value for non-RGB ColorMode."))
                .Param(ActionEmulationParametersTypeDroid.SearchArea, p => p.OfKind(ParameterKind.String)
                    .Description("Search rectangle in 'left,top,right,bottom' form."))
                .Param(ActionEmulationParametersTypeDroid.WaitBeforeFrom, p => p.OfKind(ParameterKind.Int)
                    .Description("Minimum random delay before the action (ms). Non-empty → ZDroid 2.4.6.0+."))
                .Param(ActionEmulationParametersTypeDroid.WaitBeforeTo, p => p.OfKind(ParameterKind.Int)
                    .Description("Maximum random delay before the action (ms). Non-empty → ZDroid 2.4.6.0+."))
                .Result("OutputVariable", "Variable to receive the X coordinate of the match.")
                .Result("OutputVariable2", "Variable to receive the Y coordinate of the match.")
            );

        // ---------------------------------------------------------------
        // PixelClick: [PixelColor, TouchType, Variation, OffsetX, OffsetY,
        //             Wait, SearchArea, WaitBeforeFrom, WaitBeforeTo]
        // (no Curved/Bending; no ClickDistribution)
        // ---------------------------------------------------------------
        private static void BuildPixelClick(ActionTypeBuilder a) => a
            .Variant(EmulationActionTypeDroid.PixelClick,
                "Find a pixel by colour and tap. Real parameter array: [PixelColor, TouchType, Variation, OffsetX, OffsetY, Wait, SearchArea, " +
                "WaitBeforeFrom, WaitBeforeTo]. Baseline 2.4.0.0; WaitBefore* non-empty → 2.4.6.0.", v => v
                .MinVersion("7.8.0.0")
                .MinVersionWhenNotEmpty(ActionEmulationParametersTypeDroid.WaitBeforeFrom, "7.8.13.0")
                .MinVersionWhenNotEmpty(ActionEmulationParametersTypeDroid.WaitBeforeTo, "7.8.13.0")
                .Param(ActionEmulationParametersTypeDroid.PixelColor, p => p.OfKind(ParameterKind.String).Required()
                    .Description("Target pixel colour (hex / rgb)."))
                .Param(ActionEmulationParametersTypeDroid.TouchType, p => p.OfKind(ParameterKind.Enum)
                    .Values<TouchTypeDroid>()
                    .Description("Touch type: Touch / LongTouch / None."))
                .Param(ActionEmulationParametersTypeDroid.Variation, p => p.OfKind(ParameterKind.Int)
                    .Description("Allowed colour variation (0..255 per channel)."))
                .Param(ActionEmulationParametersTypeDroid.OffsetX, p => p.OfKind(ParameterKind.Int)
                    .Description("Click offset X relative to the matched pixel."))
                .Param(ActionEmulationParametersTypeDroid.OffsetY, p => p.OfKind(ParameterKind.Int)
                    .Description("Click offset Y relative to the matched pixel."))
                .Param(ActionEmulationParametersTypeDroid.Wait, p => p.OfKind(ParameterKind.Int)
                    .Description("Maximum time to wait for the pixel to appear (seconds)."))
                .Param(ActionEmulationParametersTypeDroid.SearchArea, p => p.OfKind(ParameterKind.String)
                    .Description("Search rectangle in 'left,top,right,bottom' form."))
                .Param(ActionEmulationParametersTypeDroid.WaitBeforeFrom, p => p.OfKind(ParameterKind.Int)
                    .Description("Minimum random delay before the action (ms). Non-empty → ZDroid 2.4.6.0+."))
                .Param(ActionEmulationParametersTypeDroid.WaitBeforeTo, p => p.OfKind(ParameterKind.Int)
                    .Description("Maximum random delay before the action (ms). Non-empty → ZDroid 2.4.6.0+."))
                .Result("OutputVariable", "Variable to receive the X coordinate of the match.")
                .Result("OutputVariable2", "Variable to receive the Y coordinate of the match.")
            );
    }
}
