/*
 * Tests the Continue.UI navigation on a canvas built here, with an event system, a
 * CanvasController and a NavigationController over recording views. Each test runs the engine 0.2
 * s after an animated change before checking it. The recorded lifecycle calls show which views
 * appeared, disappeared, were added or removed, and in what order.
 */
using System.Collections.Generic;
using Continue.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>Continue.UI on a canvas of its own: a navigation controller over plain views.</summary>
public class NavigationTests : EngineTest
{
    /// <summary>
    /// Records each lifecycle callback by name, in the order the controllers make them.
    /// </summary>
    private sealed class View : ViewController
    {
        public readonly List<string> Calls = new List<string>();
        protected override void ViewAddedToCanvas() => Calls.Add("added");
        protected override void ViewRemovedFromCanvas() => Calls.Add("removed");
        protected override void ViewWillAppear(bool animated) => Calls.Add("will appear");
        protected override void ViewDidAppear(bool animated) => Calls.Add("did appear");
        protected override void ViewWillDisappear(bool animated) => Calls.Add("will disappear");
        protected override void ViewDidDisappear(bool animated) => Calls.Add("did disappear");
    }

    private readonly Transform canvas;
    private readonly NavigationController navigation;
    private readonly View root, second, third;

    public NavigationTests()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        var canvasObject = new GameObject("Canvas", typeof(RectTransform));
        // The canvas stays inactive while the controllers and views are made and the root fields
        // are set by reflection. It is turned on once the hierarchy is complete, and the 0.2 s run
        // lets the root finish appearing.
        canvasObject.SetActive(false);
        canvas = canvasObject.transform;
        var canvasController = canvasObject.AddComponent<CanvasController>();
        navigation = Make<NavigationController>("Navigation");
        root = Make<View>("Root");
        second = Make<View>("Second");
        third = Make<View>("Third");
        SetField(canvasController, "rootViewController", navigation);
        SetField(navigation, "rootViewController", root);
        canvasObject.SetActive(true);
        Engine.Run(0.2f);
    }

    private T Make<T>(string name) where T : ViewController
    {
        var go = new GameObject(name, typeof(RectTransform));
        // Each view is parented to the canvas without keeping world values, and made inactive
        // before its components are added.
        go.transform.SetParent(canvas, false);
        go.SetActive(false);
        var view = go.AddComponent<T>();
        go.AddComponent<TransitionController>();
        // The Animator comes with the components just added, and it is given a controller with
        // transitions for the Base Layer.Enabled and Base Layer.Disabled states.
        go.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController()
            .AddTransition("Base Layer.Enabled", "TransitionIn").AddTransition("Base Layer.Disabled", "TransitionOut");
        return view;
    }

    [Fact]
    public void PushAndPopTransitionBetweenViews()
    {
        Assert.Equal(root, navigation.VisibleViewController);
        root.Calls.Clear();
        navigation.PushViewController(second, true);
        // The event system is off while the push animates, so no input reaches the views until it
        // ends.
        Assert.False(EventSystem.current.enabled);
        Engine.Run(0.2f);
        Assert.True(EventSystem.current.enabled);
        Assert.Equal(second, navigation.TopViewController);
        Assert.False(root.gameObject.activeSelf);
        // The covered root only disappears and is not removed, since it stays on the stack. The
        // pushed view is added between will appear and did appear.
        Assert.Equal(new[] { "will disappear", "did disappear" }, root.Calls);
        Assert.Equal(new[] { "will appear", "added", "did appear" }, second.Calls);
        Assert.Same(second, navigation.PopViewController(true));
        Engine.Run(0.2f);
        Assert.Equal(root, navigation.VisibleViewController);
        Assert.False(second.gameObject.activeSelf);
        Assert.Equal("removed", second.Calls[^1]);
        // With only the root left, popping returns null and changes nothing.
        Assert.Null(navigation.PopViewController(true));
        Engine.Run(0.2f);
        Assert.Equal(root, navigation.VisibleViewController);
        Assert.True(root.gameObject.activeSelf);
    }

    [Fact]
    public void PopToAViewOrTheRootReturnsThePoppedViewsTopFirst()
    {
        var fourth = Make<View>("Fourth");
        navigation.ViewControllers = new ViewController[] { root, second, third, fourth };
        // Assigning the same stack again keeps it as it is.
        navigation.ViewControllers = navigation.ViewControllers;
        Assert.Equal(new ViewController[] { root, second, third, fourth }, navigation.ViewControllers);
        Assert.True(fourth.gameObject.activeSelf);
        second.Calls.Clear();
        // The popped views come back top first. Third was never shown, so its only call is
        // removed.
        Assert.Equal(new ViewController[] { fourth, third }, navigation.PopToViewController(second, false));
        Assert.Equal(second, navigation.TopViewController);
        Assert.Equal(new[] { "will appear", "did appear" }, second.Calls);
        Assert.Equal(new[] { "removed" }, third.Calls);
        Assert.Equal(new[] { "will disappear", "did disappear", "removed" }, fourth.Calls.GetRange(fourth.Calls.Count - 3, 3));
        Assert.False(fourth.gameObject.activeSelf);
        // Popping to the view already on top returns null, as does popping to one no longer on the
        // stack.
        Assert.Null(navigation.PopToViewController(second, false));
        Assert.Null(navigation.PopToViewController(fourth, false));
        Assert.Equal(new ViewController[] { second }, navigation.PopToRootViewController(true));
        Engine.Run(0.2f);
        Assert.Equal(root, navigation.VisibleViewController);
        Assert.True(root.gameObject.activeSelf);
    }

    [Fact]
    public void APresentedViewCoversItsPresenterUntilDismissed()
    {
        // Third is taken off the canvas first, and presenting puts it back under the canvas.
        third.transform.SetParent(null, false);
        bool dismissed = false;
        root.PresentViewController(third, true);
        Assert.True(third.IsBeingPresented);
        Engine.Run(0.2f);
        Assert.False(third.IsBeingPresented);
        Assert.Equal(third, navigation.VisibleViewController);
        Assert.Equal(root, third.PresentingViewController);
        Assert.Equal(canvas, third.transform.parent);
        third.DismissViewController(true, () => dismissed = true);
        // The dismissal's callback waits for the animation to end.
        Assert.False(dismissed);
        Engine.Run(0.2f);
        Assert.True(dismissed);
        Assert.Equal(root, navigation.VisibleViewController);
        Assert.Null(root.PresentedViewController);
        Assert.False(third.gameObject.activeSelf);
        Assert.Equal("removed", third.Calls[^1]);
    }

    [Fact]
    public void TheCanvasRootCanBeReplaced()
    {
        root.Calls.Clear();
        canvas.GetComponent<CanvasController>().RootViewController = third;
        Assert.False(navigation.gameObject.activeSelf);
        Assert.Equal(new[] { "will disappear", "did disappear", "removed" }, root.Calls);
        Assert.True(third.gameObject.activeSelf);
        // Replacing the canvas root adds the new view before its will appear call, the reverse of
        // the order a push gives.
        Assert.Equal(new[] { "added", "will appear", "did appear" }, third.Calls);
    }
}
