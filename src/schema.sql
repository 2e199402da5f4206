CREATE TABLE IF NOT EXISTS product (
    asin TEXT,
    title TEXT,
    imgUrl TEXT,
    category TEXT,
    create_date TEXT,
    update_date TEXT,
    fetch_period INTEGER,
    isFinished INTEGER,
    decrease1 INTEGER,
    decrease2 INTEGER,
    country TEXT
);

CREATE TABLE IF NOT EXISTS product_detail (
    asin TEXT,
    cartCost TEXT,
    reviewNumber INTEGER,
    rank INTEGER,
    update_date TEXT,
    country TEXT
);

CREATE TABLE IF NOT EXISTS seller (
    id TEXT,
    name TEXT,
    feedback TEXT,
    create_date TEXT,
    update_date TEXT,
    country TEXT
);

CREATE TABLE IF NOT EXISTS seller_detail (
    seller_id TEXT,
    asin TEXT,
    price TEXT,
    inv INTEGER,
    fba INTEGER,
    reg_date TEXT,
    country TEXT
);
