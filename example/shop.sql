-- 示例的商品数据，由 example/run.sh 载入数据库替身
drop table if exists ex_goods;
drop table if exists ex_category;
create table ex_category (uid integer primary key, fname text not null);
create table ex_goods (
    uid integer primary key,
    fname text not null,
    fnumber text not null,
    lsj numeric(10, 2) not null,
    unitname text not null,
    fproimage text,
    fgoodsimg text,
    category integer not null references ex_category (uid)
);
insert into ex_category values (1, '熟食'), (2, '饮料'), (3, '生鲜'), (4, '粮油');
insert into ex_goods values
    (1, '北京烤鸭', 'SP001', 68.00, '只', null, null, 1),
    (2, '酱牛肉', 'SP002', 45.50, '斤', null, null, 1),
    (3, '卤鸡腿', 'SP003', 6.50, '个', null, null, 1),
    (4, '北冰洋汽水', 'YL001', 3.50, '瓶', null, null, 2),
    (5, '可乐', 'YL002', 3.00, '瓶', null, null, 2),
    (6, '矿泉水', 'YL003', 2.00, '瓶', null, null, 2),
    (7, '酸奶', 'YL004', 4.50, '杯', null, null, 2),
    (8, '猪肉', 'SX001', 16.80, '斤', null, null, 3),
    (9, '鸡蛋', 'SX002', 6.20, '斤', null, null, 3),
    (10, '苹果', 'SX003', 7.90, '斤', null, null, 3),
    (11, '大米', 'LY001', 3.20, '斤', null, null, 4),
    (12, '食用油', 'LY002', 59.90, '桶', null, null, 4);
