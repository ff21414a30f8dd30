// Calls handler(event, step) when the mouse wheel turns over the element: step 1 away from the
// user, -1 towards the user.
function hcAddMouseWheel(element, handler) {
    element.addEventListener('wheel', function (e) {
        if (e.deltaY != 0) handler(e, e.deltaY < 0 ? 1 : -1);
    }, { passive: false });
}
