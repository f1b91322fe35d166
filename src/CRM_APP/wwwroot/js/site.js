// Shows or hides the items of a side menu group.
function toggleMenuGroup(title) {
    title.nextElementSibling.classList.toggle('d-none');
}

// Sizes #actionModal by the item's data-bs-size and loads the main content of its data-bs-url page into it.
document.addEventListener('show.bs.modal', async event => {
    const item = event.relatedTarget;
    const modal = event.target;
    modal.querySelector('.modal-dialog').className = 'modal-dialog ' + (item.dataset.bsSize || '');
    const page = await (await fetch(item.dataset.bsUrl)).text();
    modal.querySelector('.modal-body').innerHTML = new DOMParser().parseFromString(page, 'text/html').querySelector('main').innerHTML;
});
